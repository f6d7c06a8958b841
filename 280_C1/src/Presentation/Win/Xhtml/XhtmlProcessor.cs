/*
 * Turns HTML or XHTML text into an XHTML DOM that has been checked against a DTD, then repairs
 * that DOM until it conforms. The DTD is the strict or transitional resource, with the custom-tag
 * content models spliced in, and it is written to a temp file whose path is embedded in the
 * DOCTYPE. LoadXml validates through a resolver that serves only that file. Validation events
 * collect in pendingMessages and are then merged into messages. After a load, links, tables and
 * comment markup are normalized, and ApplyValidStructure fixes whitespace, empty paragraphs, meta
 * charset, script types and duplicate anchor names. The element table is built lazily by
 * EnsureOptionsApplied and rebuilt whenever custom tags change, which also rewrites the DTD file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

namespace Presentation.Win.Xhtml
{
	/// <summary>
	/// All state is per instance: the temp DTD path, the lazily built element table, four
	/// preconfigured converters and two message lists that LoadXml clears and refills on every
	/// load. Calls on one instance therefore share and overwrite these lists.
	/// </summary>
	internal class XhtmlProcessor
	{
        /// <summary>
        /// Prefix looked for in an anchor's rel value; NormalizeLinksAndAlign strips these two
        /// characters to get a frame target, so rel "c1_blank" becomes target "_blank".
        /// </summary>
        private const string RelPrefix = "c1";
        /// <summary>
        /// Element table; null means it must be rebuilt, and rebuilding also rewrites the DTD file.
        /// Code that dereferences this field directly, such as GenerateConditionsForTag and
        /// RegisterUnknownElements, relies on it having been built by an earlier
        /// EnsureOptionsApplied call.
        /// </summary>
        private ElementDefinitions elements;
        /// <summary>
        /// Custom tag converter: supplies the content models and declarations spliced into the DTD,
        /// cleans parsed nodes and registers unknown elements during auto-correction.
        /// </summary>
        private XhtmlConverter customTags;
        /// <summary>
        /// Settings shared with the element table and the custom tag converter; the Options setter
        /// keeps all three in step.
        /// </summary>
        private ConversionSettings options;
        /// <summary>
        /// When true, LoadXml registers elements the DTD rejected as custom tags and reloads once
        /// against the regenerated DTD.
        /// </summary>
        private bool autoCorrect;
        /// <summary>
        /// Converters built with fixed arguments. htmlConverter is used by ConvertInlineHtml;
        /// fragmentConverter by ConvertAndDetectChanges and ConvertObjectEmbeds; documentConverter
        /// by single-line loads and the error page; bodyConverter by multi-line loads.
        /// </summary>
        private XHTMLConverter htmlConverter;
        private XHTMLConverter fragmentConverter;
        private XHTMLConverter documentConverter;
        private XHTMLConverter bodyConverter;
        /// <summary>
        /// Errors exposed through Messages. A load that collects messages clears this list first
        /// and, at the end, puts that load's validation messages in front of any parse exception
        /// message.
        /// </summary>
        private List<ValidationError> messages;
        /// <summary>
        /// Validation events of the current load only; LoadXml clears it on every call, and a
        /// non-empty list is what marks a load as not clean.
        /// </summary>
        private List<ValidationError> pendingMessages;
        /// <summary>
        /// Temp file holding the generated DTD. It is created by the constructor, overwritten by
        /// EnsureTransitionalStructure and deleted by the finalizer.
        /// </summary>
        private string schemaPath;
        /// <summary>
        /// DOCTYPE text that points at schemaPath; its length is passed to every ValidationError.
        /// </summary>
        private string doctype;
        /// <summary>
        /// Suffix counter for generated ids; AssignIdsToDocument resets it to 0, so generated ids
        /// restart for each document.
        /// </summary>
        private ulong idCounter;
        /// <summary>
        /// Path.GetTempFileName creates an empty file here. The element table is left null, so the
        /// DTD content is written on first use rather than in the constructor.
        /// </summary>
        public XhtmlProcessor()
        {
            this.messages = new List<ValidationError>();
            pendingMessages = new List<ValidationError>();
            customTags = new XhtmlConverter();
            this.schemaPath = System.IO.Path.GetTempFileName();
            this.doctype = String.Format(XhtmlConstants.DocTypes.DoctypeSystemFormat, this.schemaPath);
            this.htmlConverter = new XHTMLConverter( 36 );
            this.fragmentConverter = new XHTMLConverter( 44 );
            this.bodyConverter = new XHTMLConverter( 34 );
            this.documentConverter = new XHTMLConverter( 50 );
            elements = null;
            options = new ConversionSettings();
        }

        /// <summary>
        /// Removes the temp DTD file. Every exception is swallowed because an exception escaping a
        /// finalizer would terminate the process.
        /// </summary>
        ~XhtmlProcessor()
        {
            try
            {
                File.Delete(this.schemaPath);
            }
            catch { }
        }

        public ConversionSettings Options
        {
            get
            {
                return this.options;
            }
            // Pushes new settings to the element table only if it already exists; a table built
            // later receives this.options through its own construction path.
            set
            {
                this.options = value;
                if (this.elements != null)
                {
                    this.elements.Options = value;
                }
                if (this.customTags != null)
                {
                    this.customTags.SetOptions(value);
                }
            }
        }

        /// <summary>
        /// Read by the short LoadXml overload at the start of each load, so a change affects the
        /// next load only.
        /// </summary>
        public bool AutoCorrect
        {
            get
            {
                return autoCorrect;
            }
            set
            {
                autoCorrect = value;
            }
        }

        /// <summary>
        /// Discards the element table and builds it again at once, which also rewrites the DTD file
        /// from the current custom tags. LoadXml relies on this after registering unknown elements,
        /// so the reload validates against them.
        /// </summary>
        public void ResetElementTable()
        {
            this.elements = null;
            this.EnsureOptionsApplied();
        }

        public void ConvertNode(XmlNode n)
        {
            this.ConvertNodeAndFix(n, false);
        }

        /// <summary>
        /// The strict or transitional mode comes from the options through GenerateValidCode.
        /// </summary>
        public void ConvertNodeAndFix(XmlNode n, bool apply)
        {
            this.ConvertNodeWithStyles(n, apply, this.GenerateValidCode());
        }

        /// <summary>
        /// validCode only matters if the element table is not built yet; an existing table keeps
        /// the mode it was created with. With apply set, the whole owner document of n, not just n,
        /// goes through ApplyValidStructure in mode V1.
        /// </summary>
        internal void ConvertNodeWithStyles(XmlNode n, bool apply, bool validCode)
        {
            this.EnsureOptionsApplied(validCode);
            elements.SetValidStructure(n);
            if (apply)
            {
                this.ApplyValidStructure(n.OwnerDocument, WriteMode.V1);
            }
        }

        public void ConvertMarkup(string rng)
        {
            this.ConvertMarkupText(rng, GenerateValidCode());
        }

        /// <summary>
        /// Loads new custom tag source and writes the DTD immediately. It then drops the element
        /// table, so the next use rebuilds it and writes the DTD a second time with the same
        /// content models.
        /// </summary>
        internal void ConvertMarkupText(string rng, bool validCode)
        {
            customTags.LoadSource(rng);
            this.EnsureTransitionalStructure(validCode);
            this.elements = null;
        }

        /// <summary>
        /// Undefined tags are removed by default.
        /// </summary>
        public string ConvertFragment(string xhtml, bool xhtmlInput)
        {
            return this.ConvertFragmentText(xhtml, xhtmlInput, true);
        }

        /// <summary>
        /// For XHTML input the parsed root is a wrapper, so only its inner markup is returned; for
        /// other input the whole element is returned.
        /// </summary>
        public string ConvertFragmentText(string xhtml, bool xhtmlInput, bool removeUndefinedTags)
        {
            XmlElement element = this.ParseElementWithFix(xhtml, xhtmlInput, removeUndefinedTags);
            return (xhtmlInput)?element.InnerXml:element.OuterXml;
        }

        public XmlElement ParseElement(string xhtml, bool xhtmlInput)
        {
            return this.ParseElementWithFix(xhtml, xhtmlInput, true);
        }
        /// <summary>
        /// Parses into a fresh document through PathResolver and cleans it with the custom tag
        /// converter and the whitespace pass. No DTD validation and no element table are involved.
        /// </summary>
        public XmlElement ParseElementWithFix(string xhtml, bool xhtmlInput, bool removeUndefinedTags)
        {
            var xmlElement = PathResolver.CreateXhtmlDocument(xhtml, xhtmlInput).DocumentElement;
            this.customTags.ConvertNode(xmlElement, removeUndefinedTags);
            PathResolver.ApplyWhitespaceString(xmlElement);

            return xmlElement;
        }

        /// <summary>
        /// Works in place on an existing node: custom tag subtree conversion first, then the
        /// whitespace pass.
        /// </summary>
        public void CleanNode(XmlNode n)
        {
            this.customTags.ConvertSubtree(n);
            PathResolver.ApplyWhitespaceString(n);
        }

        /// <summary>
        /// Empty or null input yields "". When PathResolver.IsNonEmptyString rejects the converted
        /// text, that text is returned unchanged. Otherwise the markup is parsed by the element
        /// table, normalized node by node with mode V0 and links resolved against baseFilePath, and
        /// the inner XML of the fragment's first element child is returned, or "" when it has none.
        /// </summary>
        public string ConvertInlineHtml(string xhtml, string baseFilePath)
        {
            if (string.IsNullOrEmpty(xhtml))
            {
                return "";
            }
            var convertedInitial = this.htmlConverter.Convert(xhtml);
            if (!PathResolver.IsNonEmptyString(convertedInitial))
            {
                return convertedInitial;
            }
            // Placed after the early returns, so empty input never builds the element table or
            // writes the DTD.
            this.EnsureOptionsApplied();

            bool changed = false;
            // The change flag from these two steps is collected but not used by this method.
            convertedInitial = this.customTags.ConvertMarkup(convertedInitial, ref changed);
            XmlNode fragment = this.elements.Parse(convertedInitial, ref changed, false);
            this.NormalizeFragment(fragment, WriteMode.V0, baseFilePath);

            var first = this.GetFirstElementChild(fragment);
            if (first == null)
            {
                return "";
            }
            return first.InnerXml;
        }
        
        /// <summary>
        /// changed ends up true when custom tag conversion, element parsing, the converter's
        /// significant-change report or the single-space paragraph fix altered anything. With
        /// singleLine the inner XML of the first element child is returned; otherwise the inner XML
        /// of the fragment itself, or "" if it is not an element.
        /// </summary>
        public string ConvertAndDetectChanges(string xhtml, bool singleLine, out bool changed)
        {
            changed = false;
            if (string.IsNullOrEmpty(xhtml))
            {
                return "";
            }
            this.EnsureOptionsApplied();
            var convertedInitial = this.fragmentConverter.Convert(xhtml);
            if (!PathResolver.IsNonEmptyString(convertedInitial))
            {
                return convertedInitial;
            }

            convertedInitial = this.customTags.ConvertMarkup(convertedInitial, ref changed);
            XmlNode fragment = this.elements.Parse(convertedInitial, ref changed, true);
            this.customTags.ConvertSubtree(fragment);
            PathResolver.ApplyWhitespaceString(fragment);

            // Non-short-circuit OR, so the converter's own report is added to the flags set by the
            // earlier steps.
            changed = changed | this.fragmentConverter.HasSignificantChanges;
            this.CheckForSingleBrInTd(fragment, ref changed);

            var first = (singleLine)?this.GetFirstElementChild(fragment):(fragment as XmlElement);
            if (first != null)
            {
                return first.InnerXml;
            }
            return "";
        }

	    public bool LoadDocument(
	        XmlDocument doc, string s, bool xhtmlInput, bool singleLine,
	        WriteMode mode)
	    {
            return this.LoadDocumentInternal(doc, s, xhtmlInput, singleLine, mode, GenerateValidCode());
	    }
        /// <summary>
        /// Returns the live list, not a copy; its contents are replaced by the next load that
        /// collects messages.
        /// </summary>
        public List<ValidationError> Messages { get { return messages; } }

        /// <summary>
        /// Returns false only when the user cancels the error box; every other path returns true,
        /// with the document holding either the converted input or an error page. The first LoadXml
        /// collects messages, validates with applyStructure equal to xhtmlInput, and passes
        /// !singleLine and validCode as the last two arguments.
        /// </summary>
        internal bool LoadDocumentInternal(
            XmlDocument doc, string s, bool xhtmlInput, bool singleLine,
            WriteMode mode, bool validCode)
        {
            this.EnsureOptionsApplied(validCode);

            bool converted = true;

            bool fallback = false;
            if (xhtmlInput)
            {
                // XHTML input is pre-converted; a single-line load uses documentConverter, a
                // multi-line load uses bodyConverter. When the converter reports failure,
                // converted is false and the first LoadXml is skipped.
                s = (singleLine)?this.documentConverter.Convert(s, out converted):this.bodyConverter.Convert(s, out converted);
            }
            if (converted)
            {
                converted = LoadXml(doc, s, xhtmlInput, true, !singleLine, validCode);
            }
            // Fallback for plain text that failed to load: the collected errors are shown in an
            // OK/Cancel box, and Cancel stops with false, leaving doc in whatever state the failed
            // load left it.
            if ((!converted) && (!xhtmlInput))
            {
                if(this.options.ShowMessageBox(this.CreateStringContainingAllErrorTexts(false), MessageBoxButtons.OKCancel, MessageBoxIcon.None) == DialogResult.Cancel)
                {
                    return false;
                }
                try {
                    string str =
                        (singleLine)?this.documentConverter.Convert(s, out converted):this.bodyConverter.Convert(s, out converted);
                    if (converted)
                    {
                        // Second attempt with applyStructure true and messages not collected, so
                        // Messages still shows the errors of the first attempt. A blank conversion
                        // result is replaced by an empty html root.
                        converted = LoadXml(doc, (PathResolver.IsNullOrBlank(str))?"<html></html>":str, true, false, singleLine, validCode);
                    }
                    // fallback is set even if this second load fails, so a later error page is
                    // also reported through RaiseConversionFailed.
                    fallback = true;
                } catch {
                    converted = false;
                }
            }
            if (!converted)
            {
                // The parse-error resource is itself a format string: it is first wrapped in
                // html/body, then its placeholder receives the error texts joined with line
                // breaks. Blank input produces an empty body with no error text.
                var text = string.Format(
                    String.Format("<html><body>{0}</body></html>",
                    (PathResolver.IsNullOrBlank(s))?"":(xhtmlInput)?StringResources.XhtmlParsingError:StringResources.TextParsingError),
                    CreateStringContainingAllErrorTexts(true));
                var str = this.documentConverter.Convert(text);
                // Loaded without collecting messages and without checking the result, so Messages
                // keeps the original errors.
                this.LoadXml(doc, str, true, false, false, validCode);
                converted = true;
            }

            // converted is always true here, so structure fixing runs in every non-cancelled case,
            // using the caller's mode.
            if (converted)
            {
                this.ApplyValidStructure(doc, mode);
                if (fallback)
                {
                    options.RaiseConversionFailed(true);
                }
            }

            return true;
        }

        /// <summary>
        /// Validation-only load into a throwaway document, without structure fixing. It returns
        /// true only when the DTD reported nothing and no exception occurred. result receives a
        /// copy of the collected messages, so later loads do not change it.
        /// </summary>
        internal bool TryLoadMessages(string text, out List<ValidationError> result)
        {
            result = new List<ValidationError>();

            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.XmlResolver = null;

            bool hasNoErrors = this.LoadXml(doc, text, false, true, false, this.GenerateValidCode());
            result = new List<ValidationError>(this.messages);
            return hasNoErrors;
        }

        /// <summary>
        /// First loads without structure fixing to find out whether any message was produced. If
        /// so, the same text is loaded again through LoadDocument as single-line XHTML in mode V0;
        /// that path never shows a message box and clears Messages again, so Messages afterwards
        /// reflects the second load.
        /// </summary>
        internal XmlDocument ParseDocument(string text, out bool hasErrors)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.XmlResolver = null;

            this.LoadXml(doc, text, false, true, false, this.GenerateValidCode());

            hasErrors = this.messages.Count > 0;
            if (hasErrors)
            {
                this.LoadDocument(doc, text, true, true, WriteMode.V0);
            }

            return doc;
         }

        /// <summary>
        /// Depth first, children before the node's own attributes. Only src and href attributes
        /// written in the markup are considered. A relative path is first joined to the directory
        /// of documentPath, then passed to AbsolutizeFromCommonBase. For example, documentPath
        /// "C:\docs\a.htm" and src "img\x.png" give "C:\docs\img\x.png" before the common-base
        /// step. The attribute is rewritten, and changed set, only when the result differs ignoring
        /// case.
        /// </summary>
        internal void FixResourceLinks(XmlNode node, string documentPath, string basePath, ref bool changed)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                this.FixResourceLinks(node.ChildNodes[i], documentPath, basePath, ref changed);
            }
            if (node.Attributes == null)
            {
                return;
            }
            foreach (XmlAttribute xmlAttr in node.Attributes)
            {
                if (!xmlAttr.Specified)
                {
                    continue;
                }
                if ((xmlAttr.Name != "src") && (xmlAttr.Name != "href"))
                {
                    continue;
                }
                var str = xmlAttr.Value;
                if (PathResolver.IsRelativePath(str) && !string.IsNullOrEmpty(documentPath))
                {
                    str = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(documentPath), str);
                }
                if (PathResolver.AbsolutizeFromCommonBase(basePath, ref str) && string.Compare(xmlAttr.Value, str, true) != 0)
                {
                    changed = true;
                    xmlAttr.Value = str;
                }
            }
        }

        #region ApplyValidStructure
        /// <summary>
        /// Rewrites every table, nested ones included, so that column definitions, tbody and cell
        /// contents agree. IsChanged becomes true when CreateNode runs, when a colgroup span is
        /// dropped, or when a node is moved into tbody.
        /// </summary>
        internal class TableFixer
        {
            XmlDocument doc;
            XmlNamespaceManager nsmgr;
            #region Xpath
            private const string XpathCheckTable = "//xhtml:table";
            private const string XpathTbodySelect = "xhtml:tbody";
            /// <summary>
            /// Rows directly in the table or one level down, inside thead, tbody or tfoot.
            /// </summary>
            private const string XpathTrSelect = "*/xhtml:tr | xhtml:tr";
            private const string XpathColgroupSelect = "xhtml:colgroup";
            private const string XpathColSelect = "*/xhtml:col | xhtml:col";
            private const string XpathTdOrTh =
                "*/xhtml:tr/xhtml:td | xhtml:tr/xhtml:td | */xhtml:tr/xhtml:th | xhtml:tr/xhtml:th";
            #endregion

            #region XhtmlTag
            private const string XhtmlTableTag = "table";
            private const string XhtmlTbodyTag = "tbody";
            private const string XhtmlColgroupTag = "colgroup";
            private const string XhtmlColTag = "col";
            private const string XhtmlTdTag = "td";
            private const string XhtmlThTag = "th";
            private const string XhtmlPTag = "p";
            #endregion
            #region Attribute
            private const string XhtmlSpanAttr = "span";
            private const string XhtmlColspanAttr = "colspan";
            private const string XhtmlRowspanAttr = "rowspan";
            private const string XhtmlWidthAttr = "width";
            #endregion
            // upper bound for colspan and span values, as defined by HTML
            private const int MaxSpan = 1000;
            private bool validCode;
            /// <summary>
            /// Binds the xhtml prefix to the root element's namespace URI so the XPath constants
            /// match elements in the document's own namespace; the document must have a root
            /// element.
            /// </summary>
            public TableFixer(XmlDocument doc)
            {
                this.doc = doc;
                this.nsmgr = new XmlNamespaceManager(this.doc.NameTable);
                this.nsmgr.AddNamespace("xhtml", this.doc.DocumentElement.NamespaceURI);
            }

            /// <summary>
            /// Tables come back in document order, so an outer table is fixed before its inner
            /// ones. The order of steps matters: colgroup spans are first turned into col children
            /// so the column step can count col elements; columns are fixed before rows are moved
            /// into tbody; cells are wrapped last.
            /// </summary>
            public void FixAllTables()
            {
                XmlNodeList tables = this.doc.DocumentElement.SelectNodes(XpathCheckTable, nsmgr);

                for (int i = 0; i < tables.Count; i++)
                {
                    this.ApplyStructureBtStructureLevelCols(tables[i]);
                    this.ApplyStructureBtStructureLevelRows(tables[i]);
                    this.ApplyStructureBything(tables[i]);
                    this.ApplyStructureTcWhenNoChildElement(tables[i]);
                }
            }

            /// <summary>
            /// The union XPath yields nodes in document order, so this is the first td or th of the
            /// row, or null when there is none.
            /// </summary>
            public XmlNode GetFirstCell(XmlNode tr)
            {
                XmlNodeList nl = tr.SelectNodes(XpathTdOrTh, nsmgr);
                return (nl.Count != 0)?nl[0]:null;
            }

            public bool IsChanged
            {
                get
                {
                    return this.validCode;
                }
            }

            /// <summary>
            /// Every element created in the root namespace goes through here, which is what sets
            /// the change flag.
            /// </summary>
            private XmlNode CreateNode(string name)
            {
                this.validCode = true;
                return doc.CreateElement(name, doc.DocumentElement.NamespaceURI);
            }
            #region  ApplyStructureXX
            /// <summary>
            /// A missing, empty or unparsable value gives defaultVal; "2px" or "50%" therefore fall
            /// back to the default, while negative numbers are returned as they are.
            /// </summary>
            private int GetAttr(XmlAttributeCollection attributes, string name, int defaultVal)
            {
                XmlAttribute attr = attributes[name];
                int val = defaultVal;
                if (attr != null)
                {
                    if (!string.IsNullOrEmpty(attr.Value))
                    {
                        try
                        {
                            val = Convert.ToInt32(attr.Value);
                        }
                        catch
                        {}
                    }
                }
                return val;
            }

            /// <summary>
            /// Clamps to 1..MaxSpan: "0" gives 1, "5000" gives 1000, "abc" gives 1.
            /// </summary>
            private int GetSpan(XmlAttributeCollection attributes, string name)
            {
                return Math.Min(Math.Max(this.GetAttr(attributes, name, 1), 1), MaxSpan);
            }

            /// <summary>
            /// An empty or null value removes the attribute instead of writing an empty one;
            /// otherwise the attribute is created or replaced.
            /// </summary>
            private void SetAttr(XmlNode node, string name, string value)
            {
                if(string.IsNullOrEmpty(value))
                {
                    XmlAttribute att = node.Attributes[name];
                    if (att != null)
                    {
                        node.Attributes.Remove(att);
                    }
                    return;
                }
                XmlAttribute attr = node.OwnerDocument.CreateAttribute(name);
                attr.Value = value;
                node.Attributes.SetNamedItem(attr);
            }

            /// <summary>
            /// arRowsCols holds the column total of each row: every cell adds its colspan to its
            /// own row and to the next rowspan-1 rows, stopping at the last row. For example, row 0
            /// with a colspan=2 cell and a rowspan=2 cell, and row 1 with one cell, gives totals 3
            /// and 2, so the result is 3. arSize records, per column position, the width of the
            /// first single-span cell that ends there, with -1 for unknown. The method returns -1
            /// when the table has no rows.
            /// </summary>
            private int GetColumnsCount(XmlNode table, out List<int> arSize)
            {
                arSize = new List<int>();
                XmlNodeList rows = table.SelectNodes(XpathTrSelect, nsmgr);
                int cl = rows.Count;

                var arRowsCols = new List<int>(cl);

                for (int i = 0; i < cl; i++)
                {
                    arRowsCols.Add(0);
                }

                for (int i = 0; i < cl; i++)
                {
                    XmlNode row = rows[i];
                    for (int j = 0; j < row.ChildNodes.Count; j++)
                    {
                        XmlNode child = row.ChildNodes[j];
                        if ((string.Compare(child.Name, XhtmlTdTag, true) == 0) ||
                            (string.Compare(child.Name, XhtmlThTag, true) == 0))
                        {
                            int colspan = this.GetSpan(child.Attributes, XhtmlColspanAttr);
                            // Only the lower bound is applied to rowspan; the loop below stops at
                            // the last row anyway.
                            int rowspan = Math.Max(this.GetAttr(child.Attributes, XhtmlRowspanAttr, 1), 1);
                            for (int h = 0; h < rowspan; h++)
                            {
                                if ((i + h) >= cl)
                                {
                                    break;
                                }
                                arRowsCols[i + h] += colspan;
                            }

                            if (colspan == 1)
                            {
                                // Widths below -1 are treated as unknown; a cell ending at running
                                // total 2 writes slot index 1, and only if no earlier cell set it.
                                int wd = Math.Max(this.GetAttr(child.Attributes, XhtmlWidthAttr, -1), -1);
                                int num = arRowsCols[i];
                                while (arSize.Count < num)
                                {
                                    arSize.Add(-1);
                                }
                                if (arSize[num - 1] == -1)
                                {
                                    arSize[num - 1] = wd;
                                }
                            }
                        }
                    }
                }
                int columnsCount = -1;
                for (int i = 0; i < cl; i++)
                {
                    columnsCount = Math.Max(columnsCount, arRowsCols[i]);
                }
                while (arSize.Count < columnsCount)
                {
                    arSize.Add(-1);
                }
                return columnsCount;

            }

            /// <summary>
            /// Moves each colgroup's span onto real col children. For example, span="4" with one
            /// col span="2" appends two plain col elements. A colgroup with neither a span nor cols
            /// counts as span 1 and gets one col. The span attribute is then removed.
            /// </summary>
            private void ApplyStructureBtStructureLevelCols(XmlNode n)
            {
                XmlNodeList co = n.SelectNodes(XpathColgroupSelect, nsmgr);
                for (int i = 0; i < co.Count; i++)
                {
                    int colscount = this.GetSpan(co[i].Attributes, XhtmlSpanAttr);
                    int colscount2 = 0;
                    XmlNodeList coldef = co[i].SelectNodes(XpathColSelect, nsmgr);
                    for (int j = 0; j < coldef.Count; j++)
                    {
                        colscount2 += this.GetSpan(coldef[j].Attributes, XhtmlSpanAttr);
                    }

                    // add empty col at end of colgroup
                    if (colscount > colscount2)
                    {
                        for (int j = 0; j < colscount - colscount2; j++)
                        {
                            co[i].AppendChild(this.CreateNode(XhtmlColTag));
                        }
                    }

                    XmlAttribute spanAttr = co[i].Attributes[XhtmlSpanAttr];
                    if (spanAttr != null)
                    {
                        // remove redundant span attribute on colgroup
                        co[i].Attributes.Remove(spanAttr);
                        this.validCode = true;
                    }
                }
            }

            /// <summary>
            /// Aligns col definitions with the counted column total. With no col at all, a colgroup
            /// is inserted after the caption (or first, since a null reference node means the
            /// start) holding one col per column, carrying widths greater than 0. Otherwise
            /// cumulative spans are walked: with 3 columns and cols of span 2 and 2, the second col
            /// is cut to span 1 (the attribute is removed) and later col siblings are dropped. If
            /// the spans fall short, plain cols are added after the last col.
            /// </summary>
            private void ApplyStructureBtStructureLevelRows(XmlNode n)
            {
                XmlNodeList cols = n.SelectNodes(XpathColSelect, nsmgr);

                List<int> values;
                int columns = this.GetColumnsCount(n, out values);

                if (cols.Count == 0)
                {
                    XmlNode elCol = n.InsertAfter(this.CreateNode(XhtmlColgroupTag), n.SelectSingleNode("xhtml:caption", nsmgr));
                    for (int i = 0; i < columns; i++)
                    {
                        XmlNode el = this.CreateNode(XhtmlColTag);
                        if (values[i] > 0)
                        {
                            this.SetAttr(el, XhtmlWidthAttr, values[i].ToString());
                        }
                        elCol.AppendChild(el);
                    }

                    return;
                }

                int currWide = 0;
                for (int i = 0; i < cols.Count; i++)
                {
                    XmlNode el = cols[i];
                    int colScount = this.GetSpan(el.Attributes, XhtmlSpanAttr);

                    currWide += colScount;
                    if (currWide >= columns)
                    {
                        int res = colScount - (currWide - columns);
                        if (res != colScount)
                        {
                            this.SetAttr(el, XhtmlSpanAttr, (res == 1)?"":res.ToString());
                        }
                        // Only siblings in the same parent as the col that completed the count are
                        // removed.
                        while (el.NextSibling != null && el.NextSibling.Name == XhtmlColTag)
                        {
                            el.ParentNode.RemoveChild(el.NextSibling);
                        }
                        return;
                    }
                }

                var lastCol = cols[cols.Count - 1];
                // Missing columns are each inserted directly after the last existing col; they are
                // identical, so their order does not matter.
                for (int i = 0; i < columns - currWide; i++)
                {
                    lastCol.ParentNode.InsertAfter(this.CreateNode(XhtmlColTag), lastCol);
                }
            }

            /// <summary>
            /// Gathers everything that is not a caption, column definition or row group into the
            /// first direct tbody, creating one at the end if none exists. PrependChild on a
            /// bottom-up walk keeps the moved nodes in their original order, and removing from the
            /// end keeps the indices still to be visited valid. Whitespace-only text stays where it
            /// is.
            /// </summary>
            private void ApplyStructureBything(XmlNode n)
            {
                XmlNode tbody = n.SelectSingleNode(XpathTbodySelect, nsmgr);

                if (tbody == null)
                {
                    tbody = n.AppendChild(this.CreateNode(XhtmlTbodyTag));
                }
                for (int i = n.ChildNodes.Count - 1; i >= 0; i--)    //we are going trhrough the table from the bottom to the top
                {
                    var node = n.ChildNodes[i];
					if (!IgnoreNode.Contains(node.Name.ToLowerInvariant()))
					{
						if (!XhtmlDomHelpers.IsTextNode(node) || PathResolver.HasNonWhitespace(node.Value))
						{
                            tbody.PrependChild(node);
							this.validCode = true;
						}
					}
                }
            }

            /// <summary>
            /// An empty cell gets a paragraph holding PathResolver.NbspText. A cell whose only
            /// child is a text or whitespace node gets that node moved into a new paragraph. A
            /// single element child is left alone. Cells with several children go to DivideCell.
            /// </summary>
            private void ApplyStructureTcWhenNoChildElement(XmlNode table)
            {
                XmlNodeList tds = table.SelectNodes(XpathTdOrTh, nsmgr);
                foreach (XmlNode td in tds)
                {
                    if (td.ChildNodes.Count == 0)
                    {
                        var p = this.CreateNode(XhtmlPTag);
                        p.AppendChild(this.doc.CreateTextNode(PathResolver.NbspText));
                        td.AppendChild(p);
                        continue;
                    }

                    if (td.ChildNodes.Count == 1)
                    {
                        XmlNode node = td.ChildNodes[0];
                        if (node.NodeType == XmlNodeType.Text ||
                            node.NodeType == XmlNodeType.Whitespace ||
                            node.NodeType == XmlNodeType.SignificantWhitespace )
                        {
                            var p = this.CreateNode(XhtmlPTag);
                            p.AppendChild(node);
                            td.AppendChild(p);
                        }
                        continue;
                    }
                    this.DivideCell(td);
                }
            }

            /// <summary>
            /// Groups each run of wrappable nodes into a new p inserted before the run. Whitespace
            /// nodes between two wrappable nodes join the run, while whitespace after the last one
            /// stays outside. For example, with b wrappable and div not, [text "a", b, div, text
            /// "c"] becomes [p(a, b), div, p(c)].
            /// </summary>
            private void DivideCell(XmlNode cell)
            {
                var curNode = cell.FirstChild;
                while (curNode != null)
                {
                    if (!this.NeedsToBeWrappedInP(curNode))
                    {
                        curNode = curNode.NextSibling;
                        continue;
                    }
                    // should be wrapped
                    var pWrap = this.CreateNode(XhtmlPTag);
                    cell.InsertBefore(pWrap, curNode);
                    XmlNode curNodeNext = curNode;
                    curNode = curNode.NextSibling;
                    while (curNode != null)
                    {
                        if (this.NeedsToBeWrappedInP(curNode))
                        {
                            curNodeNext = curNode;
                            curNode = curNode.NextSibling;
                            continue;
                        }
                        if (curNode.NodeType == XmlNodeType.Whitespace ||
                            curNode.NodeType == XmlNodeType.SignificantWhitespace)
                        {
                            curNode = curNode.NextSibling;
                            continue;
                        }
                        break;
                    }
                    // Pulls siblings into pWrap one by one until the last wrappable node of the
                    // run is inside it; the walk then continues after pWrap.
                    while (pWrap.LastChild != curNodeNext)
                    {
                        pWrap.AppendChild(pWrap.NextSibling);
                    }
                    curNode = pWrap.NextSibling;
                }
            }

            /// <summary>
            /// Tag names are compared in lower case against PathResolver.WrappableTags. Among
            /// non-elements only Text nodes count, so whitespace nodes are never wrapped on their
            /// own.
            /// </summary>
            private bool NeedsToBeWrappedInP(XmlNode node)
            {
                return PathResolver.WrappableTags.Contains(node.Name.ToLowerInvariant()) ||
                    (node.NodeType == XmlNodeType.Text);
            }
			/// <summary>
			/// Names compared in lower case by ApplyStructureBything; these nodes stay direct
			/// children of the table.
			/// </summary>
			private static List<string> IgnoreNode = new List<string>(new string[] {"caption", "colgroup", "col", "tbody", "thead", "tfoot"});
            #endregion
        }

        /// <summary>
        /// Normalizes the comment markup identified by class attributes: one container, the comment
        /// blocks inside it, their replies and marker anchors in the text. It subscribes to the
        /// document's change events to track IsDirty; the handlers stay attached after Normalize
        /// returns, so later edits to the same document also set the flag.
        /// </summary>
        internal class ClassMarkupCleaner
        {
            private XhtmlProcessor processor;
            private XmlDocument doc;
            private XmlNamespaceManager nsmgr;
            private bool isDirty;

            public ClassMarkupCleaner(XmlDocument doc, XhtmlProcessor processor)
            {
                this.doc = doc;
                this.processor = processor;
                this.nsmgr = new XmlNamespaceManager(this.doc.NameTable);
                this.nsmgr.AddNamespace("xhtml", this.doc.DocumentElement.NamespaceURI);
                doc.NodeChanged += new XmlNodeChangedEventHandler(this.OnDocumentChanged);
                doc.NodeInserted += new XmlNodeChangedEventHandler(this.OnDocumentChanged);
                doc.NodeRemoved += new XmlNodeChangedEventHandler(this.OnDocumentChanged);
            }

            /// <summary>
            /// Only the first container is kept; it is moved to the start of body when it sits
            /// elsewhere, or when significant content comes before it in body, and the other
            /// containers are removed. In strict mode every comment outside the kept container,
            /// every reply not inside a kept comment, every marker whose id does not lead to a kept
            /// comment, and every comment no marker refers to are removed. Markers are always
            /// emptied. Non-strict mode only cleans. LoadXml always calls this with true.
            /// </summary>
            public void Normalize(bool strict)
            {
                XmlNode container = null;
                XmlNodeList containers = this.doc.DocumentElement.SelectNodes(ContainerXPath, this.nsmgr);
                if (containers.Count > 0)
                {
                    container = containers[0];
                    XmlNode parent = container.ParentNode;
                    if (parent != null)
                    {
                        XmlNode body = XhtmlDomHelpers.GetBody(this.doc);
                        if (body != null)
                        {
                            if (parent != body)
                            {
                                body.PrependChild(container);
                            }
                            else
                            {
                                XmlNode previous = container.PreviousSibling;
                                while (previous != null && this.processor.IsInsignificantText(previous))
                                {
                                    previous = previous.PreviousSibling;
                                }
                                if (previous != null && !this.processor.IsInsignificantText(previous))
                                {
                                    body.PrependChild(container);
                                }
                            }
                        }
                    }
                    for (int i = 1; i < containers.Count; i++)
                    {
                        XhtmlDomHelpers.RemoveNodeAndNormalize(containers[i]);
                    }
                }

                var toRemove = new List<XmlNode>();
                var comments = new List<XmlNode>();
                var referenced = new List<XmlNode>();
                XmlNodeList commentNodes = this.doc.DocumentElement.SelectNodes(CommentXPath, this.nsmgr);
                foreach (XmlNode comment in commentNodes)
                {
                    XmlNode parent = comment.ParentNode;
                    // In strict mode a comment counts only when it is a direct child of the kept
                    // container.
                    if (strict && (container == null || parent != container))
                    {
                        toRemove.Add(comment);
                        continue;
                    }
                    this.CleanComment(comment, false);
                    comments.Add(comment);
                }
                foreach (XmlNode reply in this.doc.DocumentElement.SelectNodes(ReplyXPath, this.nsmgr))
                {
                    XmlNode parent = reply.ParentNode;
                    if (strict && !comments.Contains(parent))
                    {
                        toRemove.Add(reply);
                    }
                    else
                    {
                        this.CleanComment(reply, true);
                    }
                }
                foreach (XmlNode marker in this.doc.DocumentElement.SelectNodes(MarkerXPath, this.nsmgr))
                {
                    if (strict)
                    {
                        // The marker's own id is mapped to a comment id by
                        // PathResolver.GetCommentId, and that comment is looked up by id in the
                        // document.
                        string commentId = PathResolver.GetCommentId(XhtmlDomHelpers.GetAttributeValue(marker, "id"));
                        XmlNode comment = PathResolver.GetAnchorById(this.doc, commentId);
                        if (comment == null || !comments.Contains(comment))
                        {
                            toRemove.Add(marker);
                        }
                        else
                        {
                            referenced.Add(comment);
                        }
                    }
                    this.ClearChildren(marker);
                }
                if (strict)
                {
                    // Runs after all markers are seen, so a comment referenced by any marker
                    // survives regardless of order.
                    foreach (XmlNode comment in commentNodes)
                    {
                        if (!referenced.Contains(comment) && !toRemove.Contains(comment))
                        {
                            toRemove.Add(comment);
                        }
                    }
                    foreach (XmlNode node in toRemove)
                    {
                        XhtmlDomHelpers.RemoveNodeAndNormalize(node);
                    }
                }
                if (container != null)
                {
                    this.CleanContainer(container);
                }
            }

            public bool IsDirty
            {
                get
                {
                    return this.isDirty;
                }
            }

            /// <summary>
            /// Keeps only comment blocks and insignificant text in the container. If no comment
            /// block is left, the container itself is removed.
            /// </summary>
            private void CleanContainer(XmlNode container)
            {
                bool hasComment = false;
                var toRemove = new List<XmlNode>();
                foreach (XmlNode child in container.ChildNodes)
                {
                    if (child.Name == XhtmlConstants.CustomTagNames.DivBlockTag &&
                        XhtmlDomHelpers.GetAttributeValue(child, "class") == XhtmlConstants.MarkupNames.CommentClass)
                    {
                        hasComment = true;
                    }
                    else if (!this.processor.IsInsignificantText(child))
                    {
                        toRemove.Add(child);
                    }
                }
                foreach (XmlNode node in toRemove)
                {
                    XhtmlDomHelpers.RemoveNodeAndNormalize(node);
                }
                if (!hasComment)
                {
                    XhtmlDomHelpers.RemoveNodeAndNormalize(container);
                }
            }

            /// <summary>
            /// Replies only have forbidden elements removed. For a comment, each significant
            /// non-reply node that follows the first reply is moved back to just after the node
            /// preceding that first reply, so replies end up last: [p1, reply1, p2, reply2] becomes
            /// [p1, p2, reply1, reply2]. Text nodes are wrapped in a p when moved.
            /// </summary>
            private void CleanComment(XmlNode comment, bool isReply)
            {
                this.RemoveForbiddenElements(comment);
                if (isReply)
                {
                    return;
                }
                var moved = new List<XmlNode>();
                XmlNode previous = null;
                XmlNode anchor = null;
                bool inReplies = false;
                foreach (XmlNode child in comment.ChildNodes)
                {
                    if (child.Name == XhtmlConstants.CustomTagNames.DivBlockTag &&
                        XhtmlDomHelpers.GetAttributeValue(child, "class") == XhtmlConstants.MarkupNames.CommentReplyClass)
                    {
                        if (!inReplies)
                        {
                            anchor = previous;
                        }
                        inReplies = true;
                    }
                    else if (inReplies && !this.processor.IsInsignificantText(child))
                    {
                        moved.Add(child);
                    }
                    previous = child;
                }
                // Each node is inserted after the same anchor, so reversing first keeps them in
                // their original order. With a null anchor, InsertAfter inserts at the beginning.
                moved.Reverse();
                foreach (XmlNode node in moved)
                {
                    if (XhtmlDomHelpers.IsTextNode(node))
                    {
                        comment.InsertAfter(XhtmlDomHelpers.WrapInElementChain(node, new string[] {"p"}), anchor);
                    }
                    else
                    {
                        comment.InsertAfter(node, anchor);
                    }
                }
            }

            private void ClearChildren(XmlNode node)
            {
                while (node.HasChildNodes)
                {
                    node.RemoveChild(node.FirstChild);
                }
            }

            /// <summary>
            /// Recursively removes images, maps, areas, objects, params, elements whose id looks
            /// generated, and anything the element table marks as object or form element. It only
            /// recurses into elements that are kept. Removal happens after the loop because
            /// ChildNodes is live.
            /// </summary>
            private void RemoveForbiddenElements(XmlNode node)
            {
                var toRemove = new List<XmlNode>();
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (!(child is XmlElement))
                    {
                        continue;
                    }
                    string name = child.Name;
                    if (name == "img" || name == "map" || name == "area" || name == "object" || name == "param" ||
                        PathResolver.IsGeneratedId(XhtmlDomHelpers.GetAttributeValue(child, "id")))
                    {
                        toRemove.Add(child);
                        continue;
                    }
                    var info = this.processor.GetElementInfo(child.Name);
                    if (info != null && (info.IsObject || info.IsFormElement))
                    {
                        toRemove.Add(child);
                        continue;
                    }
                    this.RemoveForbiddenElements(child);
                }
                foreach (XmlNode n in toRemove)
                {
                    XhtmlDomHelpers.RemoveNodeAndNormalize(n);
                }
            }

            private void OnDocumentChanged(object sender, XmlNodeChangedEventArgs e)
            {
                this.isDirty = true;
            }

            /// <summary>
            /// Each XPath matches the class attribute as an exact string, so an element with more
            /// than one class does not match.
            /// </summary>
            private static readonly string ContainerXPath = string.Format("//xhtml:{0}[@class='{1}']", XhtmlConstants.CustomTagNames.DivTag, XhtmlConstants.MarkupNames.CommentContainerStyle);
            private static readonly string CommentXPath = string.Format("//xhtml:{0}[@class='{1}']", XhtmlConstants.CustomTagNames.DivBlockTag, XhtmlConstants.MarkupNames.CommentClass);
            private static readonly string ReplyXPath = string.Format("//xhtml:{0}[@class='{1}']", XhtmlConstants.CustomTagNames.DivBlockTag, XhtmlConstants.MarkupNames.CommentReplyClass);
            private static readonly string MarkerXPath = string.Format("//xhtml:{0}[@class='{1}']", XhtmlConstants.CustomTagNames.AnchorTag, XhtmlConstants.MarkupNames.MarkerClass);
        }

        /// <summary>
        /// Resolves external entities for validation. Only a file URI whose full path equals
        /// schemaPath, ignoring case, is actually read; every other DTD or entity reference
        /// resolves to an empty stream, so validation reads no other file or URL.
        /// </summary>
        private sealed class SchemaResolver : XmlUrlResolver
        {
            private readonly string schemaPath;

            public SchemaResolver(string schemaPath)
            {
                this.schemaPath = schemaPath;
            }

            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
            {
                if (absoluteUri != null && absoluteUri.IsFile &&
                    string.Equals(System.IO.Path.GetFullPath(absoluteUri.LocalPath), this.schemaPath, StringComparison.OrdinalIgnoreCase))
                {
                    return base.GetEntity(absoluteUri, role, ofObjectToReturn);
                }
                return new MemoryStream(new byte[0]);
            }
        }

        /// <summary>
        /// Unknown and inline elements are skipped together with their subtrees. Paragraph-type
        /// elements that may not be empty get a no-break space when they have no child, or when
        /// their single child is whitespace, either a whitespace node or one plain whitespace
        /// character. For example, &lt;p&gt; &lt;/p&gt; becomes &lt;p&gt;&amp;#160;&lt;/p&gt;,
        /// while a text node with two spaces is left as it is. wasModified tells
        /// ApplyValidStructure to repair the structure again.
        /// </summary>
        internal void FillEmptyElements(XmlNode n, ref bool wasModified)
        {
            var info = this.GetElementInfo(n.Name);
            if (info == null || info.IsInline)
            {
                return;
            }
            for (int i = n.ChildNodes.Count - 1; i >= 0; i--) //we are going trhrough the parentNode from the bottom to the top
            {
                this.FillEmptyElements(n.ChildNodes[i], ref wasModified);
            }
            if (!info.IsParagraph || info.AllowsEmpty)
            {
                return;
            }
            if (n.ChildNodes.Count == 0)
            {
                wasModified = true;
                n.AppendChild(n.OwnerDocument.CreateTextNode(NonbreakingSpace.ToString()));
                return;
            }
            if (n.ChildNodes.Count == 1)
            {
                XmlNode node = n.ChildNodes[0];
                bool isWs = node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace;
                if (!isWs)
                {
                    if (node.NodeType == XmlNodeType.Text)
                    {
                        var text = node.InnerXml ?? string.Empty;
                        isWs = (text.Length == 1) && (Char.IsWhiteSpace(text[0])) && (text[0] != NonbreakingSpace);
                    }
                }
                if (isWs)
                {
                    wasModified = true;
                    n.ReplaceChild(n.OwnerDocument.CreateTextNode(NonbreakingSpace.ToString()), node);
                }
            }
        }

        /// <summary>
        /// Adds &lt;p&gt;&amp;#160;&lt;/p&gt; only when body exists and has no child nodes at all;
        /// a body holding just whitespace is left as it is.
        /// </summary>
        internal void EnsureBodyParagraph(XmlDocument doc)
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            XmlElement root = doc.DocumentElement;
            nsmgr.AddNamespace("xhtml", root.NamespaceURI);
            nsmgr.AddNamespace(XhtmlConstants.XmlNamespaces.C1Prefix, XhtmlConstants.XmlNamespaces.VelteNorNamespace);

            var bodyElement = root.SelectSingleNode("//xhtml:body", nsmgr) as XmlElement;

            if (bodyElement == null)
            {
                return;
            }

            if (bodyElement.ChildNodes.Count != 0)
            {
                return;
            }

            var p = doc.CreateElement("p", root.NamespaceURI);
            bodyElement.AppendChild(p);
            p.AppendChild(doc.CreateTextNode(NonbreakingSpace.ToString()));
        }

        /// <summary>
        /// Converts the value with fragmentConverter and loads it; malformed output makes LoadXml
        /// throw. Only direct children of the root are checked: a param named movie or src,
        /// ignoring case, has its value attribute rewritten, and an embed has its src rewritten,
        /// through PathResolver.NewAbsoluteLink with the option paths. It returns null when nothing
        /// changed, otherwise the XML of the whole rewritten document.
        /// </summary>
        internal string ConvertObjectEmbeds(string value)
        {
            bool wasModified = false;

            string str = this.fragmentConverter.Convert(value);

            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.XmlResolver = null;
            doc.LoadXml(str);
            
            foreach (var o in doc.DocumentElement)
            {
                var xmlN = o as XmlElement;
                if (xmlN == null)
                {
                    continue;
                }
                string attrName = null;
                if (xmlN.Name == "param")
                {
                    string atValue = xmlN.GetAttribute("name");
                    if (String.Compare(atValue, "movie", true) == 0
                        || String.Compare(atValue, "src", true) == 0)
                    {
                        attrName = "value";
                    }
                }
                else if (xmlN.Name == "embed")
                {
                    attrName = "src";
                }
                if (attrName == null)
                {
                    continue;
                }
                string res = PathResolver.NewAbsoluteLink(xmlN.GetAttribute(attrName), this.options.FileRelativeToString, this.options.CommonBaseToString, this.options.AbsoluteRootToString);
                if (res != null)
                {
                    xmlN.SetAttribute(attrName, res);
                    wasModified = true;
                }
            }
            if (!wasModified)
            {
                return null;
            }

            return doc.OuterXml;
        }

        /// <summary>
        /// Without nested anchors, rel values of the form prefix plus frame name move into target.
        /// On paste, block elements whose element info does not declare align hand their align down
        /// to the nearest non-empty child. The element keeps its own align, and a child that
        /// already has one keeps it.
        /// </summary>
        internal void NormalizeLinksAndAlign(XmlDocument doc, bool isPastedOperation, bool allowNestedAnchors)
        {
            XmlElement root = doc.DocumentElement;
            if (root == null)
            {
                return;
            }
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("xhtml", root.NamespaceURI);
            if (!allowNestedAnchors)
            {
                // apply settings to target
                var nodesA = root.SelectNodes("//xhtml:a[@rel]", nsmgr);
                foreach (var o in nodesA)
                {
                    var n = o as XmlElement;
                    if (n == null)
                    {
                        continue;
                    }
                    string rel = n.GetAttribute("rel");
                    string target = n.GetAttribute("target");

                    // Anchors that already have a target, or whose rel lacks the prefix, are left
                    // alone.
                    if (string.IsNullOrEmpty(rel) || !string.IsNullOrEmpty(target) || !rel.StartsWith(RelPrefix))
                    {
                        continue;
                    }
                    string attrRel = rel.Remove(0, 2);

                    // Case-sensitive: rel "c1_top" becomes target "_top", while "c1_TOP" or
                    // "c1foo" keep their rel.
                    if (String.Compare(attrRel,"_self") == 0
                        || String.Compare(attrRel, "_top") == 0
                        || String.Compare(attrRel, "_blank") == 0
                        || String.Compare(attrRel, "_parent") == 0
                        )
                    {
                        n.RemoveAttribute("rel");
                        n.SetAttribute("target", attrRel);
                    }
                }
            }
            if (!isPastedOperation)
            {
                return;
            }

            // apply align
            var nodes = root.SelectNodes("//xhtml:*[@align]", nsmgr);
            foreach (var o in nodes)
            {
                var n = o as XmlElement;
                if (n == null)
                {
                    continue;
                }
                var style = this.GetElementInfo(n.Name);
                if ((style == null) || (!style.IsBlock) || (style.Attributes.ContainsKey("align")))
                {
                    continue;
                }
                string align = n.GetAttribute("align");

                if (!string.IsNullOrEmpty(align))
                {
                    XmlNode cc =
                        XhtmlDomHelpers.GetNonEmptyNearestChild(n, IgnoreNodeWhenHasNotValidParent);
                    if (cc != null)
                    {
                        if (cc is XmlElement)
                        {
                            var cell = cc as XmlElement;
                            if (!cell.HasAttribute("align"))
                            {
                                cell.SetAttribute("align", align);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Increments before use, so the first generated id after a reset ends in 1.
        /// </summary>
        internal string NextGeneratedId()
        {
            this.idCounter++;
            return XhtmlConstants.MarkupNames.IdPrefix + this.idCounter;
        }

        /// <summary>
        /// A fresh table per call makes ids unique within one walk; the table records every id seen
        /// in pre-order.
        /// </summary>
        internal void AssignIdsToDocument(XmlDocument doc)
        {
            this.idCounter = 0;
            Hashtable ht = new Hashtable();
            this.AssignIds(doc.DocumentElement, ht);
        }

        internal void AssignIds(XmlNode node, Hashtable ht)
        {
            if (node == null)
            {
                return;
            }

            var element = node as XmlElement;
            if(element != null)
            {
                this.AssignId(element, ht);
            }

            foreach (XmlNode xmlNode in node.ChildNodes)
            {
                this.AssignIds(xmlNode, ht);
            }
        }

        /// <summary>
        /// Removes every id that starts with the generated prefix anywhere in the subtree, whether
        /// it was generated or written that way.
        /// </summary>
        internal void ClearGeneratedIds(XmlNode node)
        {
            if (node == null)
            {
                return;
            }

            var element = node as XmlElement;
            if (element != null)
            {
                if (element.GetAttribute(XhtmlConstants.MarkupNames.IdAttribute).StartsWith(XhtmlConstants.MarkupNames.IdPrefix))
                {
                    element.RemoveAttribute(XhtmlConstants.MarkupNames.IdAttribute);
                }
            }
            foreach (XmlNode xmlNode in node.ChildNodes)
            {
                this.ClearGeneratedIds(xmlNode);
            }
        }

        /// <summary>
        /// No id yields a generated one. An id already seen (in ht, or when ht is null, found in
        /// the document) is replaced: a generated-style id gets a new generated id, and any other
        /// id gets the first free numeric suffix. With "sec" and "sec1" already seen, a second
        /// "sec" becomes "sec2". ht is used as a set, and the final id is recorded in it.
        /// </summary>
        internal void AssignId(XmlElement el, Hashtable ht)
        {
            string elId = el.GetAttribute(XhtmlConstants.MarkupNames.IdAttribute);
            string newName = null;
            if (!string.IsNullOrEmpty(elId))
            {
                if ((
                        (ht != null) && ht.Contains(elId)) ||
                        ((ht == null) && (
                                          (PathResolver.GetAnchorById(
                                              el.OwnerDocument, elId) != null
                                           )
                                        )
                        ))
                {
                    //make unique
                    if (!elId.StartsWith(XhtmlConstants.MarkupNames.IdPrefix))
                    {
                        int i = 1;
                        do
                        {
                            newName = elId + i;
                            i++;
                            if (ht != null)
                            {
                                if (ht.Contains(newName))
                                {
                                    // continue inside this do-while jumps to the always-true
                                    // condition, so the loop simply tries the next number.
                                    continue;
                                }
                                break;
                            }
                            if (PathResolver.GetAnchorById(el.OwnerDocument, newName) == null)
                            {
                                break;
                            }
                        }
                        while (true);
                    }
                    else
                    {
                        newName = this.NextGeneratedId();
                    }
                }
            }
            else
            {
                newName = this.NextGeneratedId();
            }

            if (newName != null)
            {
                el.SetAttribute(XhtmlConstants.MarkupNames.IdAttribute, newName);
                elId = newName;
            }
            if (ht != null)
            {
                ht[elId] = null;
            }
        }

        /// <summary>
        /// Replaces a paragraph element's single child, when it is a text node holding exactly one
        /// plain space, with a no-break space. Every other node is searched recursively.
        /// </summary>
        private void CheckForSingleBrInTd(XmlNode n, ref bool wasModified)
        {
            var style = this.GetElementInfo(n.Name);

            if (style == null || !style.IsParagraph || n.ChildNodes.Count != 1
                || n.FirstChild == null || !XhtmlDomHelpers.IsTextNode(n.FirstChild) || n.FirstChild.Value != " ")
            {
                foreach (XmlNode o in n)
                {
                    this.CheckForSingleBrInTd(o, ref wasModified);
                }
                return;
            }
            n.ReplaceChild(n.OwnerDocument.CreateTextNode(NonbreakingSpace.ToString()), n.FirstChild);
            wasModified = true;
        }

        /// <summary>
        /// Applies the non-recursive whitespace pass, the object parameter cleanup and the link
        /// rewrite to each node before its children. Each step only changes the current node's own
        /// children or attributes, so iterating its children afterwards is not disturbed.
        /// </summary>
        private void NormalizeFragment(XmlNode node, WriteMode mode, string baseFilePath)
        {
            this.GenerateConditionsForTag(node, mode, false);
            this.CheckStyles(node);
            this.FixLinksForNode(node, baseFilePath);
            foreach (XmlNode child in node)
            {
                this.NormalizeFragment(child, mode, baseFilePath);
            }
        }

        /// <summary>
        /// Order: the meta charset is ensured first, with the encoding result discarded; whitespace
        /// is normalized unless the mode is V0; then empty paragraphs are filled and the structure
        /// repaired in turns. The turns stop as soon as a fill changes nothing, and the cap of 10
        /// bounds the loop if each repair keeps producing new empty paragraphs. Body paragraph,
        /// script type and anchor name fixes run last.
        /// </summary>
        private void ApplyValidStructure(XmlDocument doc, WriteMode mode)
        {
            Encoding encoding = null;
            this.EnsureContentType(doc, this.options.GetValue(true), out encoding);
            if (mode != WriteMode.V0)
            {
                this.GenerateConditionsForTag(doc.DocumentElement, mode);
            }
            var wasModified = false;
            
            for (int i = 0; i < 10; i++)
            {
                var repeatTransition = false;
                this.FillEmptyElements(doc.DocumentElement, ref repeatTransition);
                if (!repeatTransition)
                {
                    break;
                }
                wasModified = true;
                this.elements.SetValidStructure(doc.DocumentElement);
            }
            this.EnsureBodyParagraph(doc);
            this.ApplyScriptTypeFix(doc.DocumentElement, ref wasModified);

		    this.ApplyFinalMarkup(doc);
        }

        /// <summary>
        /// Makes anchor names unique by comparing them in lower case. Names that clash get "2"
        /// appended until they are free, and are stored in lower case. For example, "Top", "top",
        /// "top" become "Top", "top2", "top22"; names without a clash keep their original case.
        /// </summary>
        private void ApplyFinalMarkup(XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;
            if (root == null)
            {
                return;
            }
            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("xhtml", root.NamespaceURI);
            
            var listId = new List<String>();
            
            var nodes = root.SelectNodes("//xhtml:a[@name]", nsmgr);
            foreach (var nd in nodes)
            {
                var n = nd as XmlElement;
                if (n == null)
                {
                    continue;
                }
                var attrName = (n.GetAttribute("name") ?? string.Empty).ToLowerInvariant();

                if (!string.IsNullOrEmpty(attrName))
                {
                    if (listId.Contains(attrName))
                    {
                        while (listId.Contains(attrName))
                        {
                            attrName += "2";
                        }
                        n.SetAttribute("name", attrName);
                    }
                    listId.Add(attrName);
                }
            }
        }
		#endregion

        private void GenerateConditionsForTag(XmlNode node, WriteMode mode)
        {
            this.GenerateConditionsForTag(node, mode, true);
        }
        
        /// <summary>
        /// Normalizes whitespace in the text children of node, and with recursive set in all
        /// descendant elements. script, style and pre are skipped entirely. Insignificant
        /// whitespace nodes are removed. In elements that allow text, CR, LF and tab become spaces,
        /// runs of spaces are reduced according to mode, and a leading space is dropped at the
        /// start of a block or after br. Nodes are removed or replaced only after the loop.
        /// </summary>
        private void GenerateConditionsForTag(XmlNode node, WriteMode mode, bool recursive)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                return;
            }
            if (node.Name == "script" || node.Name == "style" || node.Name == "pre")
            {
                return;
            }
            var tagInfo = this.elements.GetStyle(node.Name);
            bool allowsText = (tagInfo != null) && tagInfo.AllowsText;
            var listWs = new List<XmlNode>();
            var dicWs = new Hashtable();
            
            foreach (XmlNode c in node)
            {
                if ((c.NodeType != XmlNodeType.Whitespace) &&
                    (c.NodeType != XmlNodeType.Text) &&
                    (c.NodeType != XmlNodeType.SignificantWhitespace ))
                {
                    if (recursive)
                    {
                        this.GenerateConditionsForTag(c, mode);
                    }
                    continue;
                }
                if(IsInsignificantText(c))
                {
                    listWs.Add(c);
                    continue;
                }
                if (!allowsText)
                {
                    continue;
                }
                string value = c.Value;
                var sb = new StringBuilder(value);
                // hasTabsCrLf doubles as the changed flag: it is set by line breaks or tabs, by
                // any double space and by dropping a leading space, and only then is the value
                // written back.
                bool hasTabsCrLf = value.IndexOfAny(CharsWillBeReplacedBySpaceOnly) >= 0;
                if (hasTabsCrLf)
                {
                    // "\r\n" and "\n\r" are replaced first so each pair becomes one space rather
                    // than two.
                    sb.Replace("\r\n", " ");
                    sb.Replace("\n\r", " ");
                    sb.Replace("\n", " ");
                    sb.Replace("\r", " ");
                    sb.Replace("\t", " ");
                    value = sb.ToString();
                }
                int f = 0;
                int shift = 0;
                int len = value.Length;
                bool wasSpaceNodeConversion = false;
                while (f < len)
                {
                    f = value.IndexOf("  ", f);
                    if (f < 0)
                    {
                        break;
                    }
                    if (!hasTabsCrLf)
                    {
                        hasTabsCrLf = true;
                    }
                    int i = f + 1;
                    for (; i < len; i++)
                    {
                        if (value[i] != ' ')
                        {
                            break;
                        }
                        // V1 removes every space after the first of a run. shift counts removed
                        // characters so indices into the original value map onto sb: "a   b"
                        // becomes "a b".
                        if (mode == WriteMode.V1)
                        {
                            sb.Remove(i - shift, 1);
                            shift++;
                            continue;
                        }
                        if (mode != WriteMode.V2)
                        {
                            continue;
                        }
                        // V2 turns each space except the last of a run into a no-break space: "a
                        // b" becomes "a", two no-break spaces, a space and "b". Other modes leave
                        // runs unchanged.
                        sb[(i - 1)] = NonbreakingSpace;
                        wasSpaceNodeConversion = true;
                    }
                    f = i;
                }

                hasTabsCrLf |= this.ConvertWhiteSpaceTextNode(c, sb);
                if (!hasTabsCrLf)
                {
                    continue;
                }
                if (sb.Length == 0)
                {// it's empty node
                    listWs.Add(c);
                }
                else
                {
                    // XmlWhitespace and XmlSignificantWhitespace accept only XML whitespace
                    // characters, so content containing a no-break space is put into a new text
                    // node that replaces the original.
                    if (wasSpaceNodeConversion)
                    {
                        if ((c.NodeType == XmlNodeType.Whitespace) ||
                            (c.NodeType == XmlNodeType.SignificantWhitespace) )
                        {
                            dicWs[c] = sb.ToString();
                            continue;
                        }
                    }
                    c.Value = sb.ToString();
                }
            }

            foreach (XmlNode n in listWs)
            {
                XhtmlDomHelpers.RemoveNodeAndNormalize(n);
            }
            foreach (XmlNode tn in dicWs.Keys)
            {
                XmlNode newNode = tn.OwnerDocument.CreateTextNode(dicWs[tn] as string);
                XhtmlDomHelpers.ReplaceNode(tn, newNode, false);
            }
        }
        /// <summary>
        /// Drops one leading space when the node is the first child of a block element, or when its
        /// direct previous sibling is br. It returns whether the space was removed; an empty value
        /// or one without a leading space gives false.
        /// </summary>
        private bool ConvertWhiteSpaceTextNode(XmlNode c, StringBuilder sb)
        {
            if (sb.Length == 0 || sb[0] != ' ')
            {
                return false;
            }

            bool firstSpaceWasReplaced = false;
            XmlNode tmp = c.PreviousSibling;
            if (tmp == null)
            {
                XmlNode r = c.ParentNode;
                var conditions = (r != null)?this.GetElementInfo(r.Name):null;
                if (conditions != null && conditions.IsBlock)
                {
                    firstSpaceWasReplaced = true;
                }
            }
            else if (tmp.Name == "br" )
            {
                firstSpaceWasReplaced = true;
            }
            if (firstSpaceWasReplaced)
            {
                sb.Remove(0, 1);
            }

            return firstSpaceWasReplaced;
        }

        /// <summary>
        /// Only object elements whose classid equals the configured constant, ignoring case, are
        /// processed. Their param children are kept only if the name matches the fixed list
        /// ignoring case; the name is rewritten to the list's casing, and for play and loop the
        /// value "-1" becomes "true" and "0" becomes "false". Every other param is removed;
        /// children that are not param are untouched.
        /// </summary>
        private void CheckStyles(XmlNode n)
        {
            var el = n as XmlElement;
            if ((el == null) || (el.Name != "object"))
            {
                return;
            }
            string cl = el.GetAttribute("classid") ?? "";
            if (String.Compare( cl, XhtmlConstants.ActiveXClassIds.ActiveXClassId, true) != 0)
            {
                return;
            }
            var lst = new List<XmlNode>();
            foreach (XmlNode ch in n)
            {
                if (ch.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                if (ch.Name != "param")
                {
                    continue;
                }
                var xmlParam = ch as XmlElement;
                if (xmlParam == null)
                {
                    continue;
                }
                string cch = xmlParam.GetAttribute("name") ?? "";
                bool wiped = false;
                foreach (string cs in RealPlayerStdParams)
                {
                    if (String.Compare( cs, cch, true) != 0)
                    {
                        continue;
                    }
                    if (cs != cch)
                    {
                        xmlParam.SetAttribute("name", cs);
                    }
                    if ((cs == "play") || (cs == "loop"))
                    {
                        string vl = xmlParam.GetAttribute("value") ?? "";
                        string newVl = "";
                        if (vl == "-1")
                        {
                            newVl = "true";
                        }
                        else if (vl == "0")
                        {
                            newVl = "false";
                        }
                        if (newVl != "")
                        {
                            xmlParam.SetAttribute("value", newVl);
                        }
                    }
                    wiped = true;
                    break;
                }
                if (!wiped)
                {
                    lst.Add(ch);
                }
            }

            foreach (var w in lst)
            {
                XhtmlDomHelpers.RemoveNodeAndNormalize(w);
            }
        }
        /// <summary>
        /// Does nothing unless options.CommonBase is set. Then src and href attributes written in
        /// the markup are rewritten through AbsolutizeFromCommonBase against baseFilePath, without
        /// first joining them to a document directory as FixResourceLinks does.
        /// </summary>
        private void FixLinksForNode(XmlNode n, string baseFilePath)
        {
            if (n.NodeType != XmlNodeType.Element)
            {
                return;
            }
            foreach (XmlAttribute xmlAttr in n.Attributes)
            {
                if (string.IsNullOrEmpty(this.options.CommonBase))
                {
                    continue;
                }
                if (!xmlAttr.Specified)
                {
                    continue;
                }
                if ((xmlAttr.Name != "src") && (xmlAttr.Name != "href"))
                {
                    continue;
                }
                var str = xmlAttr.Value;
                if (PathResolver.AbsolutizeFromCommonBase(
                    baseFilePath, ref str ))
                {
                    xmlAttr.Value = str;
                }
            }
        }
        #region Doc/html/head
        /// <summary>
        /// Expects a head element. The meta query uses "//", so it searches the whole document, not
        /// just head. With no http-equiv meta at all, a UTF-8 Content-Type meta is appended to
        /// head. Otherwise each Content-Type meta, matched ignoring case, is forced to UTF-8 if
        /// requested and it lacks "charset=utf-8"; if not, its encoding is detected by
        /// XmlFileHelper. The last such meta decides encoding; with none it stays UTF8.
        /// </summary>
        internal bool EnsureContentType(XmlDocument doc, bool forceUtf8, out Encoding encoding)
        {
            bool changed = false;
            encoding = Encoding.UTF8;
            XmlElement root = doc.DocumentElement;

            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("xhtml", root.NamespaceURI);
            nsmgr.AddNamespace(XhtmlConstants.XmlNamespaces.C1Prefix, XhtmlConstants.XmlNamespaces.VelteNorNamespace);
            var the_head = root.SelectSingleNode("//xhtml:head", nsmgr) as XmlElement;

            var the_meta = the_head.SelectNodes("//xhtml:meta[@http-equiv]", nsmgr);
            if (the_meta.Count == 0)
            {
                var ns = doc.CreateElement("meta", root.NamespaceURI);
                ns.SetAttribute("http-equiv", "Content-Type");
                ns.SetAttribute("content", "text/html; charset=utf-8");
                the_head.AppendChild(ns);
                changed = true;
            }
            else
            {
                string teststring = "charset=utf-8";

                foreach (XmlElement xmlEl in the_meta )
                {
                    if (xmlEl.GetAttribute("http-equiv").ToLowerInvariant() != "content-type")
                    {
                        continue;
                    }
                    string contentStr = xmlEl.GetAttribute("content").ToLowerInvariant();
                    if (forceUtf8 && !contentStr.Contains(teststring))
                    {
                        xmlEl.SetAttribute("content", "text/html; charset=utf-8");
                        changed = true;
                    }
                    else
                    {
                        encoding = XmlFileHelper.DetectHtmlEncoding(xmlEl.OuterXml);
                    }
                }
            }
            return changed;
        }
        /// <summary>
        /// Runs only if a head exists, but the "//" query then matches script elements anywhere. A
        /// type equal to "text/css" after trimming, compared case-sensitively, is changed to
        /// "text/javascript", and the flag is set.
        /// </summary>
        private void ApplyScriptTypeFix(XmlNode c, ref bool validCode)
        {
            var nsmgr = new XmlNamespaceManager(c.OwnerDocument.NameTable);
            nsmgr.AddNamespace("xhtml", c.NamespaceURI);

            var the_head = c.SelectSingleNode("//xhtml:head", nsmgr) as XmlElement;
            if (the_head == null)
            {
                return;
            }
            var the_script = the_head.SelectNodes("//xhtml:script[@type]", nsmgr);
            foreach (var o in the_script)
            {
                var xmlEl = o as XmlElement;
                if (xmlEl == null)
                {
                    continue;
                }
                if (xmlEl.HasAttribute("type") &&
                    String.Compare(xmlEl.GetAttribute("type").Trim(), "text/css") == 0)
                {
                    xmlEl.SetAttribute("type", "text/javascript");
                    validCode = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// These lookups build the element table on demand, so they are safe entry points for code
        /// that runs before any load.
        /// </summary>
        public ElementDefinitions.ElementInfo GetElementInfo(string xhtmlTagName)
        {
            this.EnsureOptionsApplied();
            return this.elements.GetStyle(xhtmlTagName);
        }

        public List<ElementDefinitions.ElementInfo> GetElementsByFlags(UInt64 filter)
        {
            this.EnsureOptionsApplied();
            return this.elements.GetStyles(filter);
        }

		public ElementDefinitions.StyleAttribute GetStyleAttribute(string name)
		{
			this.EnsureOptionsApplied();
			return this.elements.GetSimpleAttribute(name);
		}

        #region Converter
		/// <summary>
		/// The setter does not touch the element table or the DTD file; they reflect a new
		/// converter only after ResetElementTable or ConvertMarkupText.
		/// </summary>
		internal XhtmlConverter CustomTags
        {
            get
            {
                return this.customTags;
            }
            set
            {
                this.customTags = value;
            }
        }
        internal XmlNode FindSibling(XmlNode n, bool next)
        {
            return this.FindSiblingSkipping(n, next, true);
        }
        /// <summary>
        /// Returns the nearest sibling in the given direction, or null. With the flag set only
        /// insignificant text is skipped; without it col and colgroup are skipped too.
        /// </summary>
        internal XmlNode FindSiblingSkipping(XmlNode n, bool next, bool ignore_ComplexCustomElems)
        {
            if (n == null)
            {
                return null;
            }
            n = (next) ? n.NextSibling : n.PreviousSibling;
            while ((n != null) && 
                ((ignore_ComplexCustomElems) 
                ? IsInsignificantText(n) : IsIgnorableNode(n)))
            {
                n = (next) ? n.NextSibling : n.PreviousSibling;
            }
            return n;
        }

        internal bool IsIgnorableNode(XmlNode n)
        {
            return (n != null) && ((n.Name == "col") || (n.Name == "colgroup")) || (IsInsignificantText(n));
        }

        /// <summary>
        /// Only whitespace-only text can be insignificant. It is insignificant when the parent is
        /// unknown or does not allow text. Inside an inline parent, adjacent text is merged first,
        /// and it counts when nothing but whitespace or comments stands between it and the start or
        /// end of the nearest block ancestor. Elsewhere it counts after br, or when a neighbouring
        /// sibling is missing, unknown or block. For example, the space in
        /// &lt;p&gt;&lt;b&gt;x&lt;/b&gt; &lt;i&gt;y&lt;/i&gt;&lt;/p&gt; is significant.
        /// </summary>
        internal bool IsInsignificantText(XmlNode node)
        {
            if (node == null || !XhtmlDomHelpers.IsTextNode(node) || PathResolver.HasNonWhitespace(node.Value))
            {
                return false;
            }
            var style = this.GetElementInfo(node.ParentNode.Name);
            if (style == null)
            {
                return true;
            }
            if (!style.AllowsText)
            {
                return true;
            }
            if (style.IsInline)
            {
                XmlNode chDoc = node;
                ElementDefinitions.ElementInfo parentStyle = null;
                do
                {
                    chDoc = chDoc.ParentNode;
                    // The walk stops at the first block ancestor; reaching an element unknown to
                    // the table ends it with null, and the node is then treated as significant.
                    parentStyle = (chDoc != null)?this.GetElementInfo(chDoc.Name):null;
                } while ((parentStyle != null) && (!parentStyle.IsBlock));
                if (parentStyle != null)
                {
                    XhtmlDomHelpers.MergeAdjacentText(node, this.options.GetValue(PathResolver.NbspOption));
                    XmlNode previous = node;
                    do
                    {
                        previous = XhtmlDomHelpers.GetPreviousNode(previous, chDoc, false);
                    } while ((previous != null) && ((previous.NodeType == XmlNodeType.Whitespace) ||
                                          (previous.NodeType == XmlNodeType.SignificantWhitespace) ||
                                          (previous.NodeType == XmlNodeType.Comment)));
                    if ((previous == null) || (previous == chDoc))
                    {
                        return true;
                    }
                    XmlNode next = node;
                    do
                    {
                        next = XhtmlDomHelpers.GetNextNode(next, chDoc, false);
                    } while ((next != null) && ((next.NodeType == XmlNodeType.Whitespace) ||
                                          (next.NodeType == XmlNodeType.SignificantWhitespace) ||
                                          (next.NodeType == XmlNodeType.Comment)));
                    if ((next == null) || (next == chDoc))
                    {
                        return true;
                    }
                }
                return false;
            }
            XmlNode prevNode = node.PreviousSibling;
            while ((prevNode != null) &&
                ((prevNode.NodeType == XmlNodeType.Whitespace) ||
                (prevNode.NodeType == XmlNodeType.SignificantWhitespace) ||
                (prevNode.NodeType == XmlNodeType.Comment)))
            {
                prevNode = prevNode.PreviousSibling;
            }
            XmlNode nextNode = node.NextSibling;
            while ((nextNode != null) && ((nextNode.NodeType == XmlNodeType.Whitespace) ||
                 (nextNode.NodeType == XmlNodeType.SignificantWhitespace) ||
                 (nextNode.NodeType == XmlNodeType.Comment)))
            {
                nextNode = nextNode.NextSibling;
            }
            if ((prevNode != null) && (prevNode.Name == "br"))
            {
                return true;
            }

            var condPrev = (prevNode != null) ? this.GetElementInfo(prevNode.Name) : null;
            var condNext = (nextNode != null) ? this.GetElementInfo(nextNode.Name) : null;

            if ((condPrev == null) || condPrev.IsBlock || //it's block-level elements
                (condNext == null) || condNext.IsBlock)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// StyleType is treated as bit flags: an unknown element is never allowed, Any allows every
        /// known element, and each requested flag is checked in turn. Block also accepts paragraph,
        /// structural, container and object elements.
        /// </summary>
        internal bool IsAllowedStyle(string name, StyleType styleType)
        {
            var info = this.GetElementInfo(name);
            if (info == null)
            {
                return false;
            }
            if (styleType == StyleType.Any)
            {
                return true;
            }
            if ((styleType & StyleType.Inline) != 0 && info.IsInline)
            {
                return true;
            }
            if ((styleType & StyleType.Container) != 0 && info.IsContainer)
            {
                return true;
            }
            if ((styleType & StyleType.Object) != 0 && info.IsObject)
            {
                return true;
            }
            if ((styleType & StyleType.Block) != 0 &&
                (info.IsParagraph || info.IsStructural || info.IsContainer || info.IsObject))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests the lowest bit of Flags directly rather than the IsInline property.
        /// </summary>
        internal bool IsInlineElement(string name)
        {
            var info = this.GetElementInfo(name);
            return info != null && (info.Flags & 1ul) != 0ul;
        }
        #endregion

        private bool LoadXml(XmlDocument doc, string s, bool applyStructure, bool collectMessages, bool isPastedOperation, bool allowNestedAnchors)
        {
            return this.LoadXml(doc, s, applyStructure, collectMessages, isPastedOperation, allowNestedAnchors, this.autoCorrect);
        }

        /// <summary>
        /// Validates while loading: the DOCTYPE is applied, DTD processing is permitted, and
        /// validation errors arrive as events instead of exceptions. Link, table and comment fixes
        /// run after every successful parse, even one with validation messages. A clean load
        /// returns true. With messages and registerUnknown set, unknown elements are registered,
        /// the table and DTD rebuilt and the text loaded once more with registerUnknown false, so
        /// this recursion is at most one level deep. Otherwise the result is true only with
        /// applyStructure, after repairing the structure.
        /// </summary>
        private bool LoadXml(XmlDocument doc, string s, bool applyStructure, bool collectMessages, bool isPastedOperation, bool allowNestedAnchors, bool registerUnknown)
        {
            if (collectMessages)
            {
                this.messages.Clear();
            }
            this.pendingMessages.Clear();
            s = PathResolver.ApplyDoctype(s, this.doctype);
            StringReader stringReader = new StringReader(s);
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.XmlResolver = new SchemaResolver(this.schemaPath);
            settings.ValidationType = ValidationType.DTD;
            settings.ProhibitDtd = false;
            settings.ValidationEventHandler += new ValidationEventHandler(this.OnValidationEvent);
            settings.IgnoreWhitespace = false;
            XmlReader reader = XmlReader.Create(stringReader, settings);
            bool loaded = false;
            try
            {
                doc.Load(reader);
                this.NormalizeLinksAndAlign(doc, isPastedOperation, allowNestedAnchors);
                var tableFixer = new TableFixer(doc);
                tableFixer.FixAllTables();
                var cleaner = new ClassMarkupCleaner(doc, this);
                cleaner.Normalize(true);
                if (this.pendingMessages.Count > 0)
                {
                    if (registerUnknown)
                    {
                        bool changed = false;
                        this.customTags.RemoveUnusedElements();
                        // Registration starts at body, or at the root if there is none, with
                        // Container as the assumed parent kind.
                        this.RegisterUnknownElements(XhtmlConverter.ElementKind.Container, XhtmlDomHelpers.GetBody(doc) ?? doc.DocumentElement, ref changed);
                        if (changed)
                        {
                            this.ResetElementTable();
                            // The inner call records its own messages, so this return skips the
                            // merge at the end of this call.
                            return this.LoadXml(doc, s, applyStructure, collectMessages, isPastedOperation, allowNestedAnchors, false);
                        }
                    }
                    if (applyStructure)
                    {
                        this.elements.SetValidStructure(doc.DocumentElement);
                        loaded = true;
                    }
                }
                else
                {
                    loaded = true;
                }
            }
            catch (Exception ex)
            {
                // Parse errors and exceptions from the post-load fixes end up here; line and
                // position are known only for XmlException, otherwise 0.
                if (collectMessages)
                {
                    var xmlEx = ex as XmlException;
                    this.messages.Add(new ValidationError(ParseMode.V2, ex.Message,
                        (xmlEx != null) ? xmlEx.LineNumber : 0,
                        (xmlEx != null) ? xmlEx.LinePosition : 0,
                        this.doctype.Length));
                }
            }
            // Validation messages go in front of any exception message, so they are listed first.
            if (collectMessages)
            {
                this.messages.InsertRange(0, this.pendingMessages);
            }
            return loaded;
        }

        /// <summary>
        /// Warnings become ParseMode.V0 and errors ParseMode.V1; they are queued in pendingMessages
        /// until the load finishes.
        /// </summary>
        private void OnValidationEvent(object sender, ValidationEventArgs e)
        {
            this.AddMessages(e.Severity == XmlSeverityType.Warning ? ParseMode.V0 : ParseMode.V1,
                e.Exception.Message, e.Exception.LineNumber, e.Exception.LinePosition);
        }

        private void AddMessages(ParseMode severity, string what, int line, int pos)
        {
            this.pendingMessages.Add(new ValidationError(severity, what, line, pos, this.doctype.Length));
        }
        private void EnsureOptionsApplied()
        {
            EnsureOptionsApplied(this.GenerateValidCode());
        }

        /// <summary>
        /// Builds only when the table is null; validCode is ignored once a table exists. Building
        /// also writes the DTD in the matching strict or transitional form.
        /// </summary>
        private void EnsureOptionsApplied(bool validCode)
        {
            if (this.elements == null)
            {
                this.elements = new ElementDefinitions(this, this.customTags, validCode);
                this.EnsureTransitionalStructure(validCode);
            }
        }

        /// <summary>
        /// Picks the strict or transitional DTD resource and, when custom tags exist, replaces the
        /// text from each BEGIN marker up to its END marker with a content model, keeping the END
        /// marker. For example, "x&lt;!--CUSTOMINLINEBEGIN--&gt;old&lt;!--CUSTOMINLINEEND--&gt;"
        /// becomes "x" plus the inline model plus the END marker. Declarations are inserted before
        /// the CUSTOMTAGS marker. Both resources must contain every marker, with each BEGIN before
        /// its END.
        /// </summary>
        private void EnsureTransitionalStructure(bool validCode)
        {
            string schema;
            if (validCode)
            {
                schema = Resources.c1_xhtml_strict;
            }
            else
            {
                schema = Resources.c1_xhtml_transitional;
            }
            if (this.customTags.HasElements)
            {
                int inlineBegin = schema.IndexOf("<!--CUSTOMINLINEBEGIN-->");
                int inlineEnd = schema.IndexOf("<!--CUSTOMINLINEEND-->");
                schema = schema.Substring(0, inlineBegin) + this.customTags.InlineContentModel + schema.Substring(inlineEnd);
                int blockBegin = schema.IndexOf("<!--CUSTOMBLOCKBEGIN-->");
                int blockEnd = schema.IndexOf("<!--CUSTOMBLOCKEND-->");
                schema = schema.Substring(0, blockBegin) + this.customTags.ParagraphContentModel + schema.Substring(blockEnd);
                int containerBegin = schema.IndexOf("<!--CUSTOMCONTAINERBEGIN-->");
                int containerEnd = schema.IndexOf("<!--CUSTOMCONTAINEREND-->");
                schema = schema.Substring(0, containerBegin) + this.customTags.BlockContentModel + schema.Substring(containerEnd);
                int tags = schema.IndexOf("<!--CUSTOMTAGS-->");
                schema = schema.Substring(0, tags) + this.customTags.ElementDeclarations + schema.Substring(tags);
            }
            if (this.customTags.HasCustomAttributes)
            {
                int attributesBegin = schema.IndexOf("<!--CUSTOMATTRIBUTESBEGIN-->");
                int attributesEnd = schema.IndexOf("<!--CUSTOMATTRIBUTESEND-->");
                schema = schema.Substring(0, attributesBegin) + this.customTags.AttributeDeclarations + schema.Substring(attributesEnd);
            }
            // Overwrites the temp file that SchemaResolver serves, so the next load validates
            // against this text.
            using (StreamWriter writer = new StreamWriter(this.schemaPath, false))
            {
                writer.Write(schema);
            }
        }

        /// <summary>
        /// Walks elements depth first. A known, defined element passes its own kind (inline,
        /// paragraph or container) to its children. An unknown or undefined element is registered
        /// with the parent's kind, sets changed, and passes the kind returned by registration down
        /// to its children.
        /// </summary>
        private void RegisterUnknownElements(XhtmlConverter.ElementKind parentKind, XmlNode node, ref bool changed)
        {
            if (!(node is XmlElement))
            {
                return;
            }
            XhtmlConverter.ElementKind kind;
            var info = this.elements.GetStyle(node.Name);
            if (info != null && !info.IsUndefined)
            {
                if (info.IsInline)
                {
                    kind = XhtmlConverter.ElementKind.Inline;
                }
                else if (info.IsParagraph)
                {
                    kind = XhtmlConverter.ElementKind.Paragraph;
                }
                else
                {
                    kind = XhtmlConverter.ElementKind.Container;
                }
            }
            else
            {
                changed = true;
                kind = this.customTags.RegisterElement(parentKind, node);
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                this.RegisterUnknownElements(kind, child, ref changed);
            }
        }

        /// <summary>
        /// True when the option's read mode is V0, which selects the strict DTD and strict element
        /// table; any other mode selects transitional.
        /// </summary>
        private bool GenerateValidCode()
        {
            return (this.options.GetValue(ReadMode.V0) == ReadMode.V0);
        }

        /// <summary>
        /// HTML output joins the messages with line-break tags for the error page. Plain output
        /// joins them with newlines and wraps them in the message box format resource.
        /// </summary>
        private string CreateStringContainingAllErrorTexts(bool htmlFormat)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var message in messages)
            {
                sb.Append(message.Message);
                sb.Append(htmlFormat?"<br />":"\n");
            }
            return htmlFormat?sb.ToString():string.Format(StringResources.MessageBoxFallbackTextFormatExceptionMessages, sb.ToString());
        }

        /// <summary>
        /// Skips text, whitespace and comment nodes; null when there is no element child.
        /// </summary>
        private XmlElement GetFirstElementChild(XmlNode node)
        {
            foreach (XmlNode child in node)
            {
                if (child is XmlElement)
                {
                    return child as XmlElement;
                }
            }
            return null;
        }

        /// <summary>
        /// Passed to GetNonEmptyNearestChild when NormalizeLinksAndAlign copies align down to a
        /// child.
        /// </summary>
        private static readonly List<string> IgnoreNodeWhenHasNotValidParent =
            new List<string>(new string[] {"td", "th"});
        /// <summary>
        /// U+00A0, the character written into empty paragraphs and used for preserved space runs.
        /// </summary>
        private static char NonbreakingSpace = Char.ConvertFromUtf32(0xa0)[0];
        /// <summary>
        /// Any of these in a text value triggers the replacement pass in GenerateConditionsForTag.
        /// </summary>
        private static char[] CharsWillBeReplacedBySpaceOnly = new char[] {'\n', '\r', '\t'};
        /// <summary>
        /// Parameter names kept on matching object elements; play and loop also have their numeric
        /// values turned into true or false.
        /// </summary>
        private static readonly string[] RealPlayerStdParams =
            new string[] {"movie", "play", "loop"};
	}
}
