using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Resolvers;

/// <summary>
/// Validates XHTML content against the editor's DTD and cleans it according to the settings.
/// </summary>
internal class XhtmlProcessor
{
    /// <summary>
    /// Prefix checked by ApplyDocumentFixes on rel values; the frame name there is taken by
    /// dropping the first two characters, which is this prefix's length.
    /// </summary>
    private const string CustomLinkPrefix = "c1";

    /// <summary>
    /// Customization object: its custom DTD sections are spliced in by WriteDtd, it is handed to
    /// each new EditorSchema, and the Options setter pushes the ruleset into its dy_ field.
    /// </summary>
    private CustomizationSettings _validationUtils;
    /// <summary>
    /// Built lazily by EnsureSchema; null means the schema and DTD file are rebuilt on next use.
    /// Rule lookups through GetElementRule and the cleaning calls all go through this object.
    /// </summary>
    private EditorSchema _cleaner;
    /// <summary>
    /// Passed by LoadAndValidate as the rebuild flag, so it decides whether a failed validation may
    /// extend the customization and retry.
    /// </summary>
    private bool _autoApplyCustomizations;
    /// <summary>
    /// Converter used only by ExtractFragment.
    /// </summary>
    private XhtmlConverter _customProtocolReplacer;
    /// <summary>
    /// Converter used by ExtractSnippet and UpdateEmbeddedObjects; its HasErrors flag also marks a
    /// snippet as changed.
    /// </summary>
    private XhtmlConverter _previewProtocolReplacer;
    /// <summary>
    /// Converter used by SaveDocumentCore when useDefault is set, and always for the generated
    /// error page.
    /// </summary>
    private XhtmlConverter _defaultProtocolReplacer;
    /// <summary>
    /// Converter used by SaveDocumentCore when useDefault is not set.
    /// </summary>
    private XhtmlConverter _inputProtocolReplacer;
    /// <summary>
    /// Backing list of Errors. A validating load clears it, adds any parser exception, then puts
    /// the validation events in front; non-validating loads leave it as it was.
    /// </summary>
    private List<ValidateError> _messages;
    /// <summary>
    /// Validation events from the current parse only; OnValidationEvent appends to it and every
    /// LoadAndValidateCore call clears it first.
    /// </summary>
    private List<ValidateError> _errorList;
    /// <summary>
    /// Absolute path of the DTD file: written by WriteDtd, read back into the resolver on each load
    /// and deleted by the finalizer.
    /// </summary>
    private string _friendlyPath;
    /// <summary>
    /// Doctype markup that DocumentElements.f combines with each input; its length is also stored
    /// in every ValidateError.
    /// </summary>
    private string _doctypeHtmlDoc;
    /// <summary>
    /// Counter behind NextGeneratedId; AssignIds resets it to zero.
    /// </summary>
    private ulong _placeHolderIndex;
    /// <summary>
    /// Starts as a default instance so Options and UseStrictDoctype work before any ruleset is
    /// assigned.
    /// </summary>
    private ProcessingOptions _ruleset = new ProcessingOptions();

    /// <summary>
    /// Initializes the XhtmlProcessor object.
    /// </summary>
    /// <param name="dtdPath">Path of the DTD file; a temporary file is used when empty.</param>
    public XhtmlProcessor(string dtdPath = "")
    {
        // Both lists exist from the start, so Errors is never null.
        _messages = new List<ValidateError>();
        _errorList = new List<ValidateError>();
        _validationUtils = new CustomizationSettings();
        // With no path, GetTempFileName creates an empty temporary file that WriteDtd later fills.
        // The path must be absolute, since the Uri on the next line is built with UriKind.Absolute
        // and throws for a relative path.
        _friendlyPath = dtdPath == "" ? System.IO.Path.GetTempFileName() : dtdPath;
        // Builds a DOCTYPE for the root "html" with no public id and the DTD file's local path as
        // system id; only its OuterXml text is kept.
        var doc = new XmlDocument().CreateDocumentType("html", null,
                                        new System.Uri(_friendlyPath, System.UriKind.Absolute).LocalPath, null);
        _doctypeHtmlDoc = doc.OuterXml;
        // Each of the four converters is created with its own integer argument and is used by a
        // different entry point.
        _customProtocolReplacer = new XhtmlConverter(36);
        _defaultProtocolReplacer = new XhtmlConverter(50);
        _previewProtocolReplacer = new XhtmlConverter(44);
        _inputProtocolReplacer = new XhtmlConverter(34);
        // No schema exists yet; the first EnsureSchema call builds it and writes the DTD, so until
        // then the file at _friendlyPath may still be empty.
        _cleaner = null;
    }

    /// <summary>
    /// Deletes the DTD file written for the document.
    /// </summary>
    ~XhtmlProcessor()
    {
        // A finalizer must not throw, so any failure to delete is swallowed. The file is deleted
        // whether it was a temporary file or the path given to the constructor.
        try
        {
            System.IO.File.Delete(_friendlyPath);
        }
        catch { }
    }

    /// <summary>
    /// Gets or sets the ruleset for validating and cleaning the document.
    /// </summary>
    public ProcessingOptions Options
    {
        get { return _ruleset; }
        set
        {
            // Setting Options does not rebuild _cleaner, so a strict/transitional change in the
            // ruleset takes effect only after ResetSchema or another step that clears _cleaner.
            _ruleset = value;
            // The ruleset is pushed into the live schema and customization objects so they follow
            // the new options without being rebuilt.
            if (_cleaner != null)
            {
                _cleaner.eb_ = value;
            }
            if (_validationUtils != null)
            {
                _validationUtils.dy_ = value;
            }
        }
    }

    /// <summary>
    /// Gets or sets whether unknown elements are added to the customization when validation fails.
    /// </summary>
    public bool AutoApplyCustomizations
    {
        get { return _autoApplyCustomizations; }
        set { _autoApplyCustomizations = value; }
    }

    /// <summary>
    /// Resets the schema objects onto new ones.
    /// </summary>
    public void ResetSchema()
    {
        // Drops the schema and builds it again at once with the current doctype choice, which also
        // rewrites the DTD file.
        _cleaner = null;
        EnsureSchema();
    }

    /// <summary>
    /// Checks if the the document hierarchy is correct.
    /// </summary>
    /// <param name="tn">The parsed node to be validated.</param>
    public void NormalizeNode(XmlNode tn)
    {
        // Cleans the node without finalizing its document.
        NormalizeNodeWithOptions(tn, false);
    }

    /// <summary>
    /// Checks if the the document hierarchy is correct.
    /// </summary>
    /// <param name="tn">The parsed node to be validated.</param>
    /// <param name="strict">If set, the owning document is finalized as well.</param>
    public void NormalizeNodeWithOptions(XmlNode tn, bool strict)
    {
        // The doctype is read from the current ruleset on every call.
        NormalizeNodeCore(tn, strict, UseStrictDoctype());
    }

    /// <summary>
    /// Checks if the the document hierarchy is correct.
    /// </summary>
    /// <param name="tn">The parsed node to be validated.</param>
    /// <param name="strict">If set, the owning document is finalized as well.</param>
    /// <param name="removeEmptyStylesAndClasses">If set, the XHTML 1.0 Strict DTD is used, else the Transitional one.</param>
    internal void NormalizeNodeCore(XmlNode tn, bool strict, bool removeEmptyStylesAndClasses)
    {
        // The flag only matters when no schema exists yet; an already built _cleaner is kept even
        // if it was made for the other doctype.
        EnsureSchema(removeEmptyStylesAndClasses);
        // The node is passed to _cleaner.b before any finalization.
        _cleaner.b(tn);
        if (strict)
        {
            // Requires tn to belong to a document. Alignment2.Value1 makes FinalizeDocument
            // collapse whitespace and delete the extra spaces in runs.
            FinalizeDocument(tn.OwnerDocument, Alignment2.Value1);
        }
    }

    /// <summary>
    /// Rebuilds rulesets.
    /// </summary>
    /// <param name="filePath">Location of ruleset .xml file.</param>
    public void SetCustomStyles(string filePath)
    {
        // Uses the doctype selected in the current ruleset.
        SetCustomStylesCore(filePath, UseStrictDoctype());
    }

    /// <summary>
    /// Rebuilds rulesets.
    /// </summary>
    /// <param name="filePath">Location of ruleset .xml file.</param>
    /// <param name="isPluralFactor">If set, the XHTML 1.0 Strict DTD is written, else the Transitional one.</param>
    internal void SetCustomStylesCore(string filePath, bool isPluralFactor)
    {
        // The ruleset file is loaded first because WriteDtd reads the custom sections from
        // _validationUtils.
        _validationUtils.a(filePath);
        // The DTD file is rewritten at once for the chosen doctype.
        WriteDtd(isPluralFactor);
        // Forces the next use to build a new schema from the updated customization; EnsureSchema
        // will then write the DTD again.
        _cleaner = null;
    }

    /// <summary>
    /// Validates the document on the basis of set rules.
    /// </summary>
    /// <param name="html">The html string that needs to be vaidated.</param>
    /// <param name="fragment">If set then the contents of the body are validated else the entire html.</param>
    public string GetMarkup(string html, bool fragment)
    {
        // Always allows the validator definitions to be rebuilt.
        return GetMarkupWithOptions(html, fragment, true);
    }

    /// <summary>
    /// Validates the document on the basis of set rules.
    /// </summary>
    /// <param name="html">The html string that needs to be vaidated.</param>
    /// <param name="fragment">If set then the contents of the body are validated else the entire html.</param>
    /// <param name="rebuildValidatorDefinitions">Rebuild validator definitions.</param>
    public string GetMarkupWithOptions(string html, bool fragment, bool rebuildValidatorDefinitions)
    {
        // Goes through LoadElementWithOptions, so no DTD validation runs and Errors is not
        // touched.
        var result = LoadElementWithOptions(html, fragment, rebuildValidatorDefinitions);
        // For a fragment only the children of the element are returned; otherwise the element's
        // own tag is included.
        return fragment ? result.InnerXml : result.OuterXml;
    }

    /// <summary>
    /// Validates the document on the basis of set rules
    /// </summary>
    /// <param name="html">The html string that needs to be vaidated.</param>
    /// <param name="fragment">If set then the contents of the body are validated else the entire html.</param>
    /// <returns>XML element containing validated content</returns>
    public XmlElement LoadElement(string html, bool fragment)
    {
        return LoadElementWithOptions(html, fragment, true);
    }

    /// <summary>
    /// Validates the document on the basis of set rules
    /// </summary>
    /// <param name="html">The html string that needs to be vaidated.</param>
    /// <param name="fragment">If set then the contents of the body are validated else the entire html.</param>
    /// <param name="rebuildValidatorDefinitions">Rebuild validator definitions.</param>
    /// <returns>XML element containing validated content</returns>
    public XmlElement LoadElementWithOptions(string html, bool fragment, bool rebuildValidatorDefinitions)
    {
        // DocumentElements.a builds the document; only its document element is kept and returned.
        var doc = DocumentElements.a(html, fragment).DocumentElement;
        // The customization step runs before DocumentElements.c, the same order used by
        // CustomizeNode.
        _validationUtils.e(doc, rebuildValidatorDefinitions);
        DocumentElements.c(doc);
        return doc;
    }

    /// <summary>
    /// Cleans the XML DOM fragment or element.
    /// </summary>
    /// <param name="fragmentDocumentNode">Document node to be cleaned.</param>
    public void CustomizeNode(XmlNode fragmentDocumentNode)
    {
        // Applies the same two steps as LoadElementWithOptions to a node that is already parsed.
        _validationUtils.d(fragmentDocumentNode);
        DocumentElements.c(fragmentDocumentNode);
    }

    /// <summary>
    /// Converts the content, updates its links against the server root and returns the contents of its first element.
    /// </summary>
    /// <param name="html">The content which need to be updated</param>
    /// <param name="serverRoot">Base path for the links.</param>
    /// <returns>The updated content.</returns>
    public string ExtractFragment(string html, string serverRoot)
    {
        // Null or empty input returns an empty string before any conversion.
        if (string.IsNullOrEmpty(html))
        {
            return "";
        }

        // Conversion comes first; when DocumentElements.b rejects the converted text, that
        // converted text, not the original, is returned unchanged.
        html = _customProtocolReplacer.ConvertText(html);
        if (!DocumentElements.b(html))
        {
            return html;
        }

        ////else process the content
        EnsureSchema();

        // ExtractFragment reports no change flag, so this value is only passed between the two
        // calls that follow.
        var emptyStylesRemoved = false;
        html = _validationUtils.g(html, ref emptyStylesRemoved);
        // The third argument is false here and true in ExtractSnippet.
        XmlNode node = _cleaner.a(html, ref emptyStylesRemoved, false);
        // Alignment2.Value0 means NormalizeWhitespace turns line breaks and tabs into spaces and
        // trims leading spaces, but leaves runs of spaces in place.
        UpdateLinks(node, Alignment2.Value0, serverRoot);
        // Returns the contents of the first element child; an empty string when node has none.
        XmlElement bodyElmt = FirstElement(node);
        if (bodyElmt == null)
        {
            return "";
        }
        return bodyElmt.InnerXml;
    }

    /// <summary>
    /// Converts and cleans the content for preview and returns the contents of the resulting element.
    /// </summary>
    /// <param name="html">The content which need to be updated</param>
    /// <param name="fragment">If true, fragment of the html is sent; entire html is sent otherwise.</param>
    /// <param name="emptyStylesRemoved">Indicates whether the content was changed.</param>
    /// <returns>The updated content.</returns>
    public string ExtractSnippet(string html, bool fragment, out bool emptyStylesRemoved)
    {
        // The out value is set before the early returns, so callers always get a defined flag.
        emptyStylesRemoved = false;
        if (string.IsNullOrEmpty(html))
        {
            return "";
        }

        ////initializing validators if required
        EnsureSchema();

        // Unlike ExtractFragment, the schema is ensured before the content check, so even rejected
        // input builds the schema.
        html = _previewProtocolReplacer.ConvertText(html);
        // Rejected input comes back already converted, with emptyStylesRemoved still false.
        if (!DocumentElements.b(html))
        {
            return html;
        }

        ////else process the content
        html = _validationUtils.g(html, ref emptyStylesRemoved);
        // The third argument is true here, while ExtractFragment passes false.
        XmlNode node = _cleaner.a(html, ref emptyStylesRemoved, true);
        // Same customization pair that CustomizeNode runs, applied to the cleaned node.
        _validationUtils.d(node);
        DocumentElements.c(node);
        // Conversion problems also count as a change.
        emptyStylesRemoved = emptyStylesRemoved || _previewProtocolReplacer.HasErrors;
        // Single plain spaces in matching elements become non-breaking spaces, which also sets the
        // flag.
        ReplaceLoneSpaces(node, ref emptyStylesRemoved);
        // For a fragment the first element child is used; otherwise node itself, if it is an
        // element. Anything else yields an empty string.
        XmlElement bodyElmt = fragment ? FirstElement(node) : node as XmlElement;
        if (bodyElmt != null)
        {
            return bodyElmt.InnerXml;
        }
        return "";
    }

    /// <summary>
    /// Loads the html into the document, validates and finalizes it.
    /// </summary>
    /// <param name="document">XmlDoc document.</param>
    /// <param name="html">html document.</param>
    /// <param name="fragment">Is body fragment.</param>
    /// <param name="useDefault">Selects the converter used for the html.</param>
    /// <param name="spaceMode">Determines how runs of spaces are handled.</param>
    /// <returns>False if the user cancelled loading.</returns>
    public bool SaveDocument(XmlDocument document, string html, bool fragment, bool useDefault, Alignment2 spaceMode)
    {
        // The doctype choice comes from the current ruleset.
        return SaveDocumentCore(document, html, fragment, useDefault, spaceMode, UseStrictDoctype());
    }

    /// <summary>
    /// Returns errors and warnigs.
    /// </summary>
    public List<ValidateError> Errors
    {
        // Returns the live list; its contents are replaced by the next validating load, so callers
        // that keep it should copy it.
        get { return _messages; }
    }

    /// <summary>
    /// Loads the html into the document, validates and finalizes it.
    /// </summary>
    /// <param name="document">XmlDoc document.</param>
    /// <param name="html">html document.</param>
    /// <param name="fragment">Is body fragment.</param>
    /// <param name="useDefault">Selects the converter used for the html.</param>
    /// <param name="spaceMode">Determines how runs of spaces are handled.</param>
    /// <param name="strict">Use the XHTML 1.0 Strict DTD.</param>
    /// <returns>False if the user cancelled loading.</returns>
    internal bool SaveDocumentCore(XmlDocument document, string html, bool fragment, bool useDefault, Alignment2 spaceMode, bool strict)
    {
        // Builds the schema for the requested doctype only if none exists yet.
        EnsureSchema(strict);
        // Starts true so full-document input goes straight to LoadAndValidate.
        bool loaded = true;
        bool retriedAsFragment = false;
        if (fragment)
        {
            // Fragment input is converted first; a false out flag from the converter skips the
            // load and leads to the error page.
            html = useDefault ? _defaultProtocolReplacer.ConvertTextChecked(html, out loaded) : _inputProtocolReplacer.ConvertTextChecked(html, out loaded);
        }
        if (loaded)
        {
            // Validates and fills Errors. The last two arguments reach ApplyDocumentFixes as its
            // strict and fragment flags, so align values are moved when useDefault is false and
            // rel links are left alone when strict is set.
            loaded = LoadAndValidate(document, html, fragment, true, !useDefault, strict);
        }
        // Only a failed full document gets a second try as a fragment; a failed fragment goes
        // straight to the error page.
        if (!loaded && !fragment) // error while loading xml...now try as a fragment.
        {
            // _ruleset.h receives the plain-text error summary and OK/Cancel buttons; a Cancel
            // result ends the load with false and skips finalization.
            if (_ruleset.h(BuildErrorText(false), System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.None) == System.Windows.Forms.DialogResult.Cancel)
            {
                return false;
            }
            try
            {
                // The original full-document text is converted with the same converter choice as
                // for fragments.
                string fragmentContents = useDefault ? _defaultProtocolReplacer.ConvertTextChecked(html, out loaded) : _inputProtocolReplacer.ConvertTextChecked(html, out loaded);
                if (loaded)
                {
                    // When DocumentElements.e holds for the converted text, "<html></html>" is
                    // loaded instead. Validation is off here, so _messages still holds the first
                    // attempt's errors for the error page below.
                    loaded = LoadAndValidate(document, DocumentElements.e(fragmentContents) ? "<html></html>" : fragmentContents, true, false, useDefault, strict);
                }
                // Set once the second attempt ran without throwing, even if it still failed to
                // load.
                retriedAsFragment = true;
            }
            catch
            {
                // Any exception during the retry counts as a failed load.
                loaded = false;
            }
        }
        if (!loaded)
        {
            // The inner Format picks the template: empty when DocumentElements.e holds for html,
            // otherwise the load or the plain message. The outer Format puts BuildErrorText(true)
            // into that template; e.g. messages "A" and "B" give "A<br />B<br />".
            string error = string.Format(string.Format("<html><body>{0}</body></html>", DocumentElements.e(html) ? "" : fragment ? ErrorMessages.InvalidXhtmlOnLoadMessage : ErrorMessages.InvalidXhtmlMessage), BuildErrorText(true));
            // Despite its name, this variable holds the converted error page, not a doctype.
            string doctype = _defaultProtocolReplacer.ConvertText(error);
            // Loaded as a non-validating fragment so the earlier error messages stay in Errors;
            // its result is ignored and the load counts as successful.
            LoadAndValidate(document, doctype, true, false, false, strict);
            loaded = true;
        }
        if (loaded)
        {
            // Every path except Cancel reaches finalization.
            FinalizeDocument(document, spaceMode);
            if (retriedAsFragment)
            {
                // Reported to the ruleset through _ruleset.i only when the fragment retry ran.
                _ruleset.i(true);
            }
        }
        // Returns true on every path except Cancel, including when the error page was loaded.
        return true;
    }

    /// <summary>
    /// Loads the specified XHTML content into an XML document and validates it.
    /// </summary>
    /// <param name="html">The markup.</param>
    /// <param name="errors">The errors and warnings found.</param>
    internal bool ValidateMarkup(string html, out List<ValidateError> errors)
    {
        // Assigned again after validation, so this first list is never the one returned.
        errors = new List<ValidateError>();
        // Whitespace is kept so text nodes match the input; the document's own resolver is
        // cleared, while the reader uses the preloaded resolver set in LoadAndValidateCore.
        XmlDocument xDoc = new XmlDocument();
        xDoc.PreserveWhitespace = true;
        xDoc.XmlResolver = null;
        // Full-document mode with validation on, no align moving, and rel links left alone when
        // the ruleset selects the strict doctype.
        bool rst = LoadAndValidate(xDoc, html, false, true, false, _ruleset.g(Toggle.Value0) == Toggle.Value0);
        // Copies the messages so later loads cannot change the list handed to the caller.
        errors = new List<ValidateError>(_messages);
        return rst;
    }

    /// <summary>
    /// Parses the specified XHTML content into a new XML document; content with issues is loaded again as a fragment.
    /// </summary>
    /// <param name="fragment">The fragment string.</param>
    /// <param name="hasIssues">Whether errors or warnings were found.</param>
    internal XmlDocument LoadDocument(string fragment, out bool hasIssues)
    {
        // Set up the same way as in ValidateMarkup.
        XmlDocument output = new XmlDocument();
        output.PreserveWhitespace = true;
        output.XmlResolver = null;
        // The result is ignored; the outcome is judged only by whether any messages were recorded.
        LoadAndValidate(output, fragment, false, true, false, _ruleset.g(Toggle.Value0) == Toggle.Value0);
        // Warnings alone also count as issues.
        hasIssues = _messages.Count > 0;
        if (hasIssues)
        {
            // Content with issues is loaded again into the same document through SaveDocument as a
            // fragment, with the default converter and no space changes; this clears and refills
            // Errors.
            SaveDocument(output, fragment, true, true, Alignment2.Value0);
        }
        return output;
    }

    /// <summary>
    /// Recursively replaces all href and src attributes from a specific base path to a new one.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="oldPath">Old path.</param>
    /// <param name="newPath">New path.</param>
    /// <param name="attributeChanged">Was any attribute changed.</param>
    internal void ResolveResourceLinks(XmlNode node, string oldPath, string newPath, ref bool attributeChanged)
    {
        // Children are handled before the node itself, so the whole subtree is visited depth
        // first.
        foreach (XmlNode curNode in node.ChildNodes)
        {
            ResolveResourceLinks(curNode, oldPath, newPath, ref attributeChanged);
        }
        // Non-element nodes have null Attributes and are skipped.
        if (node.Attributes != null)
        {
            foreach (XmlAttribute attribute in node.Attributes)
            {
                if (attribute.Specified)
                {
                    // Only explicitly specified src and href attributes are considered, never DTD
                    // defaults.
                    if (attribute.Name == "src" || attribute.Name == "href")
                    {
                        string val = attribute.Value;
                        //// if path is not absolute, add doc base to it first
                        if (DocumentElements.d(val) && !string.IsNullOrEmpty(oldPath))
                        {
                            // Relative values are joined to the folder of oldPath; e.g. oldPath
                            // "C:\docs\page.htm" and "img/a.png" give "C:\docs\img/a.png".
                            val = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(oldPath), val);
                        }
                        // The attribute is written only when DocumentElements.n accepts the value
                        // and the result differs from the old value other than in letter case.
                        // attributeChanged is only ever set to true, so the caller must initialize
                        // it.
                        if (DocumentElements.n(newPath, ref val) && string.Compare(attribute.Value, val, true) != 0)
                        {
                            attributeChanged = true;
                            attribute.Value = val;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills empty block elements, or those holding a single whitespace, with a non-breaking space.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="changed">Set when a node was changed.</param>
    internal void FillEmptyElements(XmlNode node, ref bool changed)
    {
        // Lookups go through GetElementRule, which builds the schema if needed.
        EditorSchema.TagDefinition info = GetElementRule(node.Name);
        if (info == null || info.i())
        {
            return;
        }
        // Elements with no rule, or whose rule has i() set, are left alone together with their
        // whole subtree; other children are visited from last to first.
        for (int i = node.ChildNodes.Count - 1; i >= 0; i--)
        {
            FillEmptyElements(node.ChildNodes[i], ref changed);
        }
        // Only elements whose rule has f() set and m() not set are filled.
        if (info.f() && !info.m())
        {
            if (node.ChildNodes.Count == 0)
            {
                changed = true;
                // An empty element gets a single non-breaking space as its text.
                node.AppendChild(node.OwnerDocument.CreateTextNode(NonBreakingSpace.ToString()));
            }
            else if (node.ChildNodes.Count == 1)
            {
                XmlNode child = node.ChildNodes[0];
                // A whitespace node counts as a space whatever its length.
                bool isSpace = child.NodeType == XmlNodeType.Whitespace || child.NodeType == XmlNodeType.SignificantWhitespace;
                if (!isSpace && (child.NodeType == XmlNodeType.Text))
                {
                    var txt = child.InnerXml ?? string.Empty;
                    // A text child counts only when it is exactly one whitespace character other
                    // than the non-breaking space; e.g. " " is replaced, while two spaces are
                    // kept.
                    isSpace = txt.Length == 1 && char.IsWhiteSpace(txt[0]) && (txt[0] != NonBreakingSpace);
                }
                if (isSpace)
                {
                    changed = true;
                    node.ReplaceChild(node.OwnerDocument.CreateTextNode(NonBreakingSpace.ToString()), child);
                }
            }
        }
    }

    /// <summary>
    /// Inserts a paragraph with a non-breaking space into an empty body.
    /// </summary>
    /// <param name="document">XmlDocument.</param>
    internal void EnsureBodyContent(XmlDocument document)
    {
        //// get namespace
        XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
        // The document must have a root element; its namespace is used both for the XPath prefix
        // and the new paragraph.
        XmlElement root = document.DocumentElement;
        namespaces.AddNamespace("xhtml", root.NamespaceURI);
        namespaces.AddNamespace(AttributeKeys.NamespaceNames.d, AttributeKeys.NamespaceNames.b);

        //// get body
        XmlElement body = root.SelectSingleNode("//xhtml:body", namespaces) as XmlElement;
        if (body == null)
        {
            return;
        }
        // A body holding anything, even only whitespace text, is left unchanged; so is a document
        // without a body.
        if (body.ChildNodes.Count != 0)
        {
            return;
        }

        // The paragraph is created in the root's namespace so it matches the rest of the XHTML
        // tree.
        XmlElement paragraph = document.CreateElement("p", root.NamespaceURI);
        body.AppendChild(paragraph);
        paragraph.AppendChild(document.CreateTextNode(NonBreakingSpace.ToString()));
    }

    /// <summary>
    /// Updates the movie sources of embedded objects.
    /// </summary>
    /// <param name="html">The markup.</param>
    /// <returns>The updated markup, or null if nothing changed.</returns>
    internal string UpdateEmbeddedObjects(string html)
    {
        // Set only when an attribute is rewritten, which decides whether markup or null is
        // returned.
        bool changed = false;
        string converted = _previewProtocolReplacer.ConvertText(html);
        System.Xml.XmlDocument document = new System.Xml.XmlDocument();
        document.PreserveWhitespace = true;
        document.XmlResolver = null;
        // Malformed markup makes LoadXml throw; the exception is not caught here.
        document.LoadXml(converted);
        // Enumerating the document element visits only its direct children; nested param or embed
        // elements are not reached.
        foreach (var node in document.DocumentElement)
        {
            XmlElement element;
            element = node as XmlElement;
            if (element != null)
            {
                string attrName = null;
                // For param the name attribute must be "movie" or "src", ignoring case, and the
                // value attribute is updated; for embed the src attribute is updated.
                if (element.Name == "param")
                {
                    string value = element.GetAttribute("name");
                    if (string.Compare(value, "movie", true) == 0 ||
                        string.Compare(value, "src", true) == 0)
                    {
                        attrName = "value";
                    }
                }
                else if (element.Name == "embed")
                {
                    attrName = "src";
                }
                // DocumentElements.l gets the current value and three ruleset values; a null
                // result means nothing is changed.
                if (attrName != null)
                {
                    string newVal = DocumentElements.l(element.GetAttribute(attrName), _ruleset.c(), _ruleset.d(), _ruleset.b());
                    if (newVal != null)
                    {
                        element.SetAttribute(attrName, newVal);
                        changed = true;
                    }
                }
            }
        }
        // Null tells the caller that nothing changed, so it can keep its own markup.
        if (!changed)
        {
            return null;
        }
        return document.OuterXml;
    }

    /// <summary>
    /// Updates links with rel attribute (customized link) to the target attribute and handles the align attributes in case of XHTML Strict.
    /// </summary>
    /// <param name="document">Xml document.</param>
    /// <param name="strict">If set then this is an XHTMLStrict Document else Transitional.</param>
    /// <param name="fragment">If set, the links are left unchanged.</param>
    internal void ApplyDocumentFixes(XmlDocument document, bool strict, bool fragment)
    {
        // A document without a root element is left as it is.
        XmlElement docElem = document.DocumentElement;
        if (docElem == null)
        {
            return;
        }
        XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
        namespaces.AddNamespace("xhtml", docElem.NamespaceURI);

        //// update customized links.
        if (!fragment)
        {
            // Skipped when the fragment flag is set; LoadAndValidateCore passes its keepRelLinks
            // argument in that position.
            foreach (var node in docElem.SelectNodes("//xhtml:a[@rel]", namespaces))
            {
                XmlElement link = node as XmlElement;
                if (link != null)
                {
                    string rel = link.GetAttribute("rel");
                    string target = link.GetAttribute("target"); //// must be empty
                    // Only links with a non-empty rel starting with the prefix and without a
                    // target are considered; GetAttribute returns an empty string for a missing
                    // target.
                    if (!string.IsNullOrEmpty(rel) && string.IsNullOrEmpty(target) && rel.StartsWith(CustomLinkPrefix))
                    {
                        // Example: rel "c1_blank" gives "_blank", so rel is removed and
                        // target="_blank" is set. Any frame other than the four listed leaves the
                        // link unchanged.
                        string frame = rel.Remove(0, 2);
                        if (string.Compare(frame, "_self") == 0 || string.Compare(frame, "_top") == 0 || string.Compare(frame, "_blank") == 0 || string.Compare(frame, "_parent") == 0)
                        {
                            link.RemoveAttribute("rel");
                            link.SetAttribute("target", frame);
                        }
                    }
                }
            }
        }

        //// process align attributes in XHTML Strict docs
        if (strict)
        {
            // Runs only when the strict flag is set; LoadAndValidateCore passes its strictAlign
            // argument in that position.
            foreach (var node in docElem.SelectNodes("//xhtml:*[@align]", namespaces))
            {
                XmlElement attrElement = node as XmlElement;
                if (attrElement != null)
                {
                    EditorSchema.TagDefinition rule = GetElementRule(attrElement.Name);
                    // Applies to elements whose rule has g() set and whose cwl collection has no
                    // "align" key.
                    if (rule != null && rule.g() && !rule.cwl.ContainsKey("align"))
                    {
                        //// move the align value to the enclosing cell
                        string align = attrElement.GetAttribute("align");
                        // The element keeps its own align attribute here; only a copy goes
                        // elsewhere.
                        if (!string.IsNullOrEmpty(align))
                        {
                            XmlNode cell = DomHelper.ar(attrElement, CellTagNames);
                            // The target is what DomHelper.ar returns for the element and the
                            // td/th name list; a target that already has an align value keeps it.
                            if (cell != null && (cell as XmlElement) != null)
                            {
                                if (!(cell as XmlElement).HasAttribute("align"))
                                {
                                    (cell as XmlElement).SetAttribute("align", align);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The counter is incremented before use, so after AssignIds the first generated id ends in
    /// "1", the next in "2", and so on.
    /// </summary>
    internal string NextGeneratedId()
    {
        _placeHolderIndex++;
        return AttributeKeys.AttributeNames.b + _placeHolderIndex.ToString();
    }

    /// <summary>
    /// Resets the counter and uses a Hashtable as a set of ids already seen, so the first element
    /// carrying a given id keeps it.
    /// </summary>
    internal void AssignIds(XmlDocument document)
    {
        _placeHolderIndex = 0;
        Hashtable ids = new Hashtable();
        AssignIdsRecursive(document.DocumentElement, ids);
    }

    /// <summary>
    /// Visits the node before its children, so ids are assigned in document order.
    /// </summary>
    internal void AssignIdsRecursive(XmlNode node, System.Collections.Hashtable ids)
    {
        if (node == null)
        {
            return;
        }
        if (node as XmlElement != null)
        {
            AssignElementId(node as XmlElement, ids);
        }
        foreach (XmlNode child in node.ChildNodes)
        {
            AssignIdsRecursive(child, ids);
        }
    }

    /// <summary>
    /// Removes the id attribute only from elements whose value begins with the generated-id prefix;
    /// ids that were written by hand stay.
    /// </summary>
    internal void ClearGeneratedIds(XmlNode node)
    {
        if (node == null)
        {
            return;
        }
        if (node as XmlElement != null)
        {
            XmlElement element = node as XmlElement;
            // GetAttribute returns an empty string for a missing id, so elements without one are
            // left as they are.
            if (element.GetAttribute(AttributeKeys.AttributeNames.a).StartsWith(AttributeKeys.AttributeNames.b))
            {
                element.RemoveAttribute(AttributeKeys.AttributeNames.a);
            }
        }
        foreach (XmlNode child in node.ChildNodes)
        {
            ClearGeneratedIds(child);
        }
    }

    /// <summary>
    /// With a set, duplicates are judged against ids seen earlier in the walk; with a null set,
    /// DocumentElements.s is asked about the owner document instead.
    /// </summary>
    internal void AssignElementId(XmlElement element, System.Collections.Hashtable ids)
    {
        var id = element.GetAttribute(AttributeKeys.AttributeNames.a);
        string newId = null;
        // An element without an id always receives a generated one.
        if (!string.IsNullOrEmpty(id))
        {
            // An id that is not a duplicate is kept unchanged.
            if ((ids != null && ids.Contains(id)) || (ids == null && DocumentElements.s(element.OwnerDocument, id) != null))
            {
                // A duplicated generated id is replaced by a fresh generated one, while a
                // hand-written id gets a numeric suffix.
                if (!id.StartsWith(AttributeKeys.AttributeNames.b))
                {
                    // Suffixes start at 1: a second "intro" becomes "intro1", and if that is taken
                    // too, "intro2".
                    int counter = 1;
                    while (true)
                    {
                        newId = id + counter.ToString();
                        counter += 1;
                        if (ids != null)
                        {
                            if (ids.Contains(newId))
                                continue;
                        }
                        // With a set, the first suffix not in the set is taken; without a set, the
                        // loop goes on until DocumentElements.s returns null for the candidate.
                        if (ids != null)
                            break;
                        if (DocumentElements.s(element.OwnerDocument, newId) == null)
                            break;
                    }
                }
                else
                    newId = this.NextGeneratedId();
            }
        }
        else
            newId = this.NextGeneratedId();
        // Only a new id is written; id then holds the final value for the set.
        if (newId != null)
        {
            element.SetAttribute(AttributeKeys.AttributeNames.a, newId);
            id = newId;
        }
        // The final id is recorded so any later element with the same value is renamed.
        if (ids != null)
            ids[id] = null;
    }

    /// <summary>
    /// Stops at the first matching element and does not descend into it; other nodes are searched
    /// through all their children.
    /// </summary>
    private void ReplaceLoneSpaces(XmlNode node, ref bool changed)
    {
        EditorSchema.TagDefinition rule = GetElementRule(node.Name);
        // Matches an element whose rule has f() set and whose only child passes DomHelper.n with a
        // value of exactly one space.
        if (rule != null && rule.f() && node.ChildNodes.Count == 1
            && node.FirstChild != null && DomHelper.n(node.FirstChild) && node.FirstChild.Value == " ")
        {
            node.ReplaceChild(node.OwnerDocument.CreateTextNode(NonBreakingSpace.ToString()), node.FirstChild);
            changed = true;
            return;
        }
        // Nodes with no rule, including non-elements, still have their children searched.
        foreach (XmlNode child in node)
        {
            ReplaceLoneSpaces(child, ref changed);
        }
    }

    /// <summary>
    /// Each node is processed on its own (whitespace without recursion, flash params, link paths)
    /// before its children are visited.
    /// </summary>
    private void UpdateLinks(XmlNode node, Alignment2 mode, string serverRoot)
    {
        // The non-recursive form is used because this method handles the recursion itself.
        NormalizeWhitespace(node, mode, false);
        NormalizeFlashParams(node);
        UpdateLinkPaths(node, serverRoot);
        foreach (XmlNode child in node)
        {
            UpdateLinks(child, mode, serverRoot);
        }
    }

    /// <summary>
    /// Recursive variant used by FinalizeDocument, which walks the tree through NormalizeWhitespace
    /// itself.
    /// </summary>
    private void CollapseWhitespace(XmlNode node, Alignment2 mode)
    {
        NormalizeWhitespace(node, mode, true);
    }

    /// <summary>
    /// For a non-element the search starts at its parent.
    /// </summary>
    internal static bool IsWhiteSpacePreserved(XmlNode node)
    {
        XmlElement element = null;
        if (node is XmlElement)
        {
            element = (XmlElement)node;
        }
        else
        {
            element = node.ParentNode as XmlElement;
        }
        // The walk stops before the html element, so a style on html is never considered.
        while (element != null && element.Name != "html")
        {
            // Any style mentioning white-space, in any case and with any value, counts; e.g.
            // "white-space: normal" also preserves.
            if (element.GetAttribute("style").IndexOf("white-space", System.StringComparison.OrdinalIgnoreCase) > -1)
            {
                return true;
            }
            element = element.ParentNode as XmlElement;
        }
        return false;
    }

    /// <summary>
    /// Requires _cleaner to exist, since rules are read from it directly without EnsureSchema; the
    /// callers ensure the schema first.
    /// </summary>
    private void NormalizeWhitespace(XmlNode node, Alignment2 mode, bool recursive)
    {
        if (node.NodeType != XmlNodeType.Element) return;
        // Contents of script, style and pre are never changed, and their subtrees are not visited.
        if (node.Name == "script" || node.Name == "style" || node.Name == "pre") return;
        // Whitespace under a white-space style is kept as written.
        if (IsWhiteSpacePreserved(node)) return;

        // Non-blank text is rewritten only when the element's rule has d() set; blank text is
        // removed in any case.
        EditorSchema.TagDefinition rule = _cleaner.d(node.Name);
        bool allowsText = (rule != null && rule.d());
        // Removals and replacements are collected and applied after the loop because changing
        // ChildNodes during the foreach would break the enumeration.
        List<XmlNode> remove = new List<XmlNode>();
        Hashtable replace = new Hashtable();
        foreach (XmlNode child in node)
        {
            if (child.NodeType == XmlNodeType.Text ||
                child.NodeType == XmlNodeType.Whitespace ||
                child.NodeType == XmlNodeType.SignificantWhitespace)
            {
                // Ignorable whitespace, as judged by IsBlankText, is removed regardless of the
                // element's rule.
                if (IsBlankText(child))
                {
                    remove.Add(child);
                }
                else if (allowsText)
                {
                    string oldVal = child.Value;
                    StringBuilder newVal = new StringBuilder(oldVal);
                    // Any line break or tab marks the text as changed before the space runs are
                    // examined.
                    bool changed = oldVal.IndexOfAny(LineBreakChars) >= 0;
                    if (changed)
                    {
                        // "\r\n" and "\n\r" are replaced first so each pair becomes one space
                        // rather than two; e.g. "a\r\nb" becomes "a b".
                        newVal.Replace("\r\n", " ");
                        newVal.Replace("\n\r", " ");
                        newVal.Replace("\n", " ");
                        newVal.Replace("\r", " ");
                        newVal.Replace("\t", " ");
                        oldVal = newVal.ToString();
                    }
                    // removed counts characters already deleted from newVal, so indices into
                    // oldVal can be mapped onto the shorter builder.
                    int startIndex = 0;
                    int removed = 0;
                    int length = oldVal.Length;
                    bool replaced = false;
                    while (startIndex < length)
                    {
                        startIndex = oldVal.IndexOf("  ", startIndex);
                        if (startIndex < 0)
                        {
                            break;
                        }
                        if (!changed)
                        {
                            changed = true;
                        }
                        // Example "a   b" with spaces at 1 to 3: the run is found at 1 and sum
                        // starts at 2. Value1 deletes builder positions 2 and 2 again, giving "a
                        // b". Value2 sets positions 1 and 2 to non-breaking spaces and keeps the
                        // last plain space. Value0 only marks the text changed.
                        int sum = startIndex + 1;
                        while (sum < length && oldVal[sum] == ' ')
                        {
                            // Each extra space is deleted from the builder at its shifted
                            // position.
                            if (mode == Alignment2.Value1)
                            {
                                newVal.Remove(sum - removed, 1);
                                removed++;
                            }
                            else if (mode == Alignment2.Value2)
                            {
                                // The space before each extra space becomes non-breaking, so the
                                // last space of the run stays a plain space.
                                newVal[sum - 1] = NonBreakingSpace;
                                replaced = true;
                            }
                            sum += 1;
                        }
                        //// move main loop lock step with sub loop
                        startIndex = sum;
                    }
                    // A leading space may also be trimmed, which counts as a change.
                    changed |= TrimLeadingSpace(child, newVal);
                    if (changed)
                    {
                        if (newVal.Length == 0)
                        {
                            remove.Add(child);
                        }
                        else
                        {
                            // A whitespace node cannot hold a non-breaking space, because
                            // XmlWhitespace rejects non-whitespace values, so those nodes are
                            // replaced by new text nodes instead of having their Value set.
                            if (replaced && (child.NodeType == XmlNodeType.Whitespace || child.NodeType == XmlNodeType.SignificantWhitespace))
                            {
                                replace[child] = newVal.ToString();
                            }
                            else
                            {
                                child.Value = newVal.ToString();
                            }
                        }
                    }
                }
            }
            else if (recursive)
            {
                // Only the recursive mode descends into child elements.
                CollapseWhitespace(child, mode);
            }
        }
        // Nodes collected for removal are passed to DomHelper.aj; nodes to replace are passed to
        // DomHelper.ai together with a new text node holding the new value.
        foreach (XmlNode item in remove)
        {
            DomHelper.aj(item);
        }
        foreach (XmlNode item in replace.Keys)
        {
            XmlNode text = item.OwnerDocument.CreateTextNode(replace[item] as string);
            DomHelper.ai(item, text, false);
        }
    }

    /// <summary>
    /// Removes at most one leading space and returns whether it did.
    /// </summary>
    private bool TrimLeadingSpace(XmlNode node, StringBuilder text)
    {
        // Nothing is trimmed from empty text or text that does not begin with a plain space.
        if (text.Length == 0 || text[0] != ' ')
        {
            return false;
        }
        bool trim = false;
        // The space is dropped when the text is the first child of an element whose rule has g()
        // set, or directly follows a br element.
        XmlNode prevNode = node.PreviousSibling;
        if (prevNode == null)
        {
            XmlNode parent = node.ParentNode;
            EditorSchema.TagDefinition parentInfo = parent != null ? GetElementRule(parent.Name) : null;
            if (parentInfo != null && parentInfo.g())
            {
                trim = true;
            }
        }
        else if (prevNode.Name == "br")
        {
            // Example: after a br, " x" becomes "x".
            trim = true;
        }
        if (trim)
        {
            text.Remove(0, 1);
        }
        return trim;
    }

    /// <summary>
    /// Acts only on object elements whose classid matches AttributeKeys.ObjectNames.a, ignoring
    /// case.
    /// </summary>
    private void NormalizeFlashParams(XmlNode node)
    {
        XmlElement element = node as XmlElement;
        if (element == null || element.Name != "object")
        {
            return;
        }
        // A missing classid compares as an empty string.
        if (string.Compare(element.GetAttribute("classid") ?? "", AttributeKeys.ObjectNames.a, true) != 0)
        {
            return;
        }
        // param children are collected and handled after the loop so the child list is not changed
        // while it is enumerated.
        List<XmlNode> remove = new List<XmlNode>();
        foreach (XmlNode child in node)
        {
            if (child.NodeType == XmlNodeType.Element && child.Name == "param")
            {
                XmlElement param = child as XmlElement;
                if (param != null)
                {
                    string paramname = param.GetAttribute("name") ?? "";
                    bool paramfound = false;
                    // Names are matched against FlashParams ignoring case; e.g. "Movie" is
                    // rewritten to "movie".
                    foreach (string val in FlashParams)
                    {
                        if (string.Compare(val, paramname, true) == 0)
                        {
                            if (val != paramname)
                            {
                                param.SetAttribute("name", val);
                            }
                            // For play and loop, "-1" becomes "true" and "0" becomes "false"; any
                            // other value is left as is.
                            if (val == "play" || val == "loop")
                            {
                                string paramvalue = param.GetAttribute("value") ?? "";
                                string newvalue = "";
                                if (paramvalue == "-1")
                                {
                                    newvalue = "true";
                                }
                                else if (paramvalue == "0")
                                {
                                    newvalue = "false";
                                }
                                if (newvalue != "")
                                {
                                    param.SetAttribute("value", newvalue);
                                }
                            }
                            paramfound = true;
                            break;
                        }
                    }
                    // A param whose name is not in FlashParams, e.g. "quality", is passed to
                    // DomHelper.aj after the loop.
                    if (!paramfound)
                    {
                        remove.Add(child);
                    }
                }
            }
        }
        foreach (XmlNode item in remove)
        {
            DomHelper.aj(item);
        }
    }

    /// <summary>
    /// Only elements carry attributes to rewrite.
    /// </summary>
    private void UpdateLinkPaths(XmlNode node, string serverRoot)
    {
        if (node.NodeType != XmlNodeType.Element)
        {
            return;
        }
        foreach (XmlAttribute attr in node.Attributes)
        {
            // Nothing is rewritten while _ruleset.e() returns null or an empty string.
            if (!string.IsNullOrEmpty(_ruleset.e()))
            {
                if (attr.Specified && (attr.Name == "src" || attr.Name == "href"))
                {
                    string val = attr.Value;
                    // Specified src and href values are replaced by what DocumentElements.n
                    // produces from serverRoot, but only when it returns true.
                    if (DocumentElements.n(serverRoot, ref val))
                    {
                        attr.Value = val;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks if the XHTML document has the correct meta tags.
    /// </summary>
    /// <param name="document">The XML document.</param>
    /// <param name="update">If set, a content type that is not UTF-8 is replaced.</param>
    /// <param name="encoding">Encoding.</param>
    /// <returns>Whether the document was changed.</returns>
    internal bool EnsureCharsetMeta(XmlDocument document, bool update, out System.Text.Encoding encoding)
    {
        // Returns true when meta tags were added or a content type was rewritten.
        bool changed = false;
        // Stays UTF-8 unless a content-type meta is kept and its markup reports another encoding.
        encoding = Encoding.UTF8;

        XmlElement root = document.DocumentElement;
        XmlNamespaceManager nsp = new XmlNamespaceManager(document.NameTable);
        nsp.AddNamespace("xhtml", root.NamespaceURI);
        nsp.AddNamespace(AttributeKeys.NamespaceNames.d, AttributeKeys.NamespaceNames.b);
        // The document must have a head element.
        XmlElement head = root.SelectSingleNode("//xhtml:head", nsp) as XmlElement;
        // The path starts with "//", so meta elements anywhere in the document are matched, not
        // only those in head.
        XmlNodeList metas = head.SelectNodes("//xhtml:meta[@http-equiv]", nsp);
        // With no http-equiv meta at all, an X-UA-Compatible meta and then a UTF-8 Content-Type
        // meta are appended to the end of head.
        if (metas.Count == 0)
        {
            //// insert new meta tags
            XmlElement metaCompatible = document.CreateElement("meta", root.NamespaceURI);
            metaCompatible.SetAttribute("http-equiv", "X-UA-Compatible");
            metaCompatible.SetAttribute("content", "IE=8");
            head.AppendChild(metaCompatible);
            XmlElement metaContentType = document.CreateElement("meta", root.NamespaceURI);
            metaContentType.SetAttribute("http-equiv", "Content-Type");
            metaContentType.SetAttribute("content", "text/html; charset=utf-8");
            head.AppendChild(metaContentType);
            changed = true;
        }
        else
        {
            // Content values are lowercased before comparison, so "Charset=UTF-8" also counts as
            // UTF-8.
            string type = "charset=utf-8";
            bool hasCompatible = false;
            foreach (XmlElement meta in metas)
            {
                // http-equiv is compared in lower case, so "Content-Type" and "content-type" both
                // match.
                string mett = meta.GetAttribute("http-equiv").ToLowerInvariant();
                if (mett == "content-type")
                {
                    string vals = meta.GetAttribute("content").ToLowerInvariant();
                    // With update set, a non-UTF-8 content type is overwritten; otherwise its
                    // encoding is detected and returned, and when several exist the last one wins.
                    if (update && !vals.Contains(type))
                    {
                        meta.SetAttribute("content", "text/html; charset=utf-8");
                        changed = true;
                    }
                    else
                    {
                        // The whole meta markup is handed to XmlDocumentFile.DetectMarkupEncoding.
                        encoding = XmlDocumentFile.DetectMarkupEncoding(meta.OuterXml);
                    }
                }
                else if (mett == "x-ua-compatible")
                {
                    hasCompatible = true;
                }
            }
            // When metas exist but none is X-UA-Compatible, one is inserted at the start of head;
            // a missing Content-Type is not added in that case.
            if (!hasCompatible)
            {
                XmlElement metaCompatible = document.CreateElement("meta", root.NamespaceURI);
                metaCompatible.SetAttribute("http-equiv", "X-UA-Compatible");
                metaCompatible.SetAttribute("content", "IE=8");
                // InsertBefore with a null reference node appends, so an empty head still gets the
                // meta.
                XmlNode ref2 = head.FirstChild;
                head.InsertBefore(metaCompatible, ref2);
                changed = true;
            }
        }
        return changed;
    }

    private void FixScriptTypes(XmlNode node, ref bool changed)
    {
        // The namespace of the given node is used for the XPath prefix.
        XmlNamespaceManager xmlnm = new XmlNamespaceManager(node.OwnerDocument.NameTable);
        xmlnm.AddNamespace("xhtml", node.NamespaceURI);
        XmlElement head = node.SelectSingleNode("//xhtml:head", xmlnm) as XmlElement;
        if (head == null)
        {
            return;
        }
        // Matches script elements anywhere in the document that have a type attribute, provided a
        // head exists.
        foreach (XmlElement script in head.SelectNodes("//xhtml:script[@type]", xmlnm))
        {
            if (script != null
                && script.HasAttribute("type")
                && string.Compare(script.GetAttribute("type").Trim(), "text/css") == 0)
            {
                script.SetAttribute("type", "text/javascript");
                changed = true;
            }
        }
    }

    /// <summary>
    /// Gets the particular rule.
    /// </summary>
    /// <param name="tagName">The Tag name.</param>
    /// <returns>The rule for the specified tag.</returns>
    public EditorSchema.TagDefinition GetElementRule(string tagName)
    {
        // Builds the schema first if needed, using the current doctype.
        EnsureSchema();
        return _cleaner.d(tagName);
    }

    /// <summary>
    /// Gets the list of elements matching the specified flags.
    /// </summary>
    /// <param name="mask">The flags.</param>
    /// <returns>List containing the elements.</returns>
    public List<EditorSchema.TagDefinition> GetElementRulesByFlags(ulong mask)
    {
        // The mask is handed unchanged to the schema's flag lookup.
        EnsureSchema();
        return _cleaner.e(mask);
    }

    /// <summary>
    /// Gets the particular attribute rule.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>The particular attribute rule.</returns>
    public EditorSchema.AttributeRule GetAttributeRule(string name)
    {
        // Builds the schema first if needed, using the current doctype.
        EnsureSchema();
        return _cleaner.f(name);
    }

    /// <summary>
    /// Gets or sets the customization settings.
    /// </summary>
    internal CustomizationSettings Customization
    {
        // Replacing the settings neither clears _cleaner nor rewrites the DTD; call ResetSchema to
        // build a schema from the new settings.
        get { return _validationUtils; }
        set { _validationUtils = value; }
    }

    /// <summary>
    /// Get the next/previous relevant sibling node of node.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="getNext">If true, gets the next node; else the previous one.</param>
    /// <returns>Relevant node.</returns>
    internal XmlNode FindSiblingNode(XmlNode node, bool getNext)
    {
        return FindSiblingNodeSkipping(node, getNext, true);
    }

    /// <summary>
    /// blankOnly skips only ignorable whitespace; otherwise col and colgroup elements are skipped
    /// as well. Null input returns null.
    /// </summary>
    internal XmlNode FindSiblingNodeSkipping(XmlNode node, bool getNext, bool blankOnly)
    {
        if (node == null)
        {
            return null;
        }
        // The start node itself is never returned; the search begins at its neighbour.
        node = getNext ? node.NextSibling : node.PreviousSibling;
        // Returns null when only skippable nodes lie in that direction.
        while (node != null && (blankOnly ? IsBlankText(node) : IsSkippableNode(node))) //// while node is ignorable
        {
            node = getNext ? node.NextSibling : node.PreviousSibling;
        }
        return node;
    }

    /// <summary>
    /// Returns whether the specified node is a ignorable node.
    /// </summary>
    internal bool IsSkippableNode(XmlNode node)
    {
        // col and colgroup count as skippable in addition to ignorable whitespace.
        return (node != null && (node.Name == "col" || node.Name == "colgroup")) || IsBlankText(node);
    }

    /// <summary>
    /// Gets whether the specified node is ignorable whitespace.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <returns>True if the node is ignorable; else false.</returns>
    internal bool IsBlankText(XmlNode node)
    {
        // Only nodes that pass DomHelper.n and whose value DocumentElements.m does not accept go
        // on; all others are never blank.
        if (node == null || !DomHelper.n(node) || DocumentElements.m(node.Value))
        {
            return false;
        }
        // Text under a white-space style is always significant.
        if (IsWhiteSpacePreserved(node))
        {
            return false;
        }
        // The node must have a parent.
        EditorSchema.TagDefinition parentInfo = GetElementRule(node.ParentNode.Name);
        if (parentInfo == null)
        {
            return true;
        }
        // A parent with no rule, or whose rule has d() unset, cannot hold meaningful text, so the
        // whitespace is ignorable.
        if (!parentInfo.d())
        {
            return true;
        }
        //// need to check if it's located where whitespace can be relevant
        if (parentInfo.i())
        {
            // For a parent whose rule has i() set, the ancestors are climbed to the first one
            // whose rule has g() set; reaching an ancestor without a rule, or the top, makes the
            // text significant.
            XmlNode block = node;
            EditorSchema.TagDefinition blockInfo = null;
            do
            {
                block = block.ParentNode;
                blockInfo = block != null ? GetElementRule(block.Name) : null;
            } while (blockInfo != null && !(blockInfo.g()));
            if (blockInfo != null)
            {
                DomHelper.ar(node, _ruleset.j(DocumentElements.ctq));
                //// move in from the front
                XmlNode before = node;
                // Steps with DomHelper.w within the block, skipping whitespace and comments;
                // reaching nothing or the block itself means the text opens the block and is
                // ignorable.
                do
                {
                    before = DomHelper.w(before, block, false);
                } while (before != null && (before.NodeType == XmlNodeType.Whitespace || before.NodeType == XmlNodeType.SignificantWhitespace || before.NodeType == XmlNodeType.Comment));

                if (before == null || before == block)
                {
                    return true;
                }
                //// validate from back
                XmlNode after = node;
                // The same check toward the end with DomHelper.u: text that closes the block is
                // ignorable.
                do
                {
                    after = DomHelper.u(after, block, false);
                } while (after != null && (after.NodeType == XmlNodeType.Whitespace || after.NodeType == XmlNodeType.SignificantWhitespace || after.NodeType == XmlNodeType.Comment));

                // Text with real content on both sides inside the block is kept.
                if (after == null || after == block)
                {
                    return true;
                }
            }
            // Also reached when no enclosing block was found.
            return false;
        }
        //// not an inline element, so check for relevant whitespace
        XmlNode prevNode = node.PreviousSibling;
        // Neighbours are looked up past whitespace and comments; other text nodes are not skipped.
        while (prevNode != null && (prevNode.NodeType == XmlNodeType.Whitespace ||
               prevNode.NodeType == XmlNodeType.SignificantWhitespace ||
               prevNode.NodeType == XmlNodeType.Comment))
        {
            prevNode = prevNode.PreviousSibling;
        }

        XmlNode nextNode = node.NextSibling;
        while (nextNode != null && (nextNode.NodeType == XmlNodeType.Whitespace ||
               nextNode.NodeType == XmlNodeType.SignificantWhitespace ||
               nextNode.NodeType == XmlNodeType.Comment))
        {
            nextNode = nextNode.NextSibling;
        }

        // Whitespace right after a br is ignorable.
        if (prevNode != null && prevNode.Name == "br")
        {
            return true;
        }
        // Text is kept only when both neighbours exist, have rules, and neither rule has g() set;
        // e.g. a space between two such elements inside a div stays.
        EditorSchema.TagDefinition prevNodeInfo = prevNode != null ? GetElementRule(prevNode.Name) : null;
        EditorSchema.TagDefinition nextNodeInfo = nextNode != null ? GetElementRule(nextNode.Name) : null;
        if (prevNodeInfo == null || prevNodeInfo.g()
            || nextNodeInfo == null || nextNodeInfo.g())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gets if the particular node has the specified styletype
    /// </summary>
    /// <param name="tagName">The Tag name.</param>
    /// <param name="styleType">Style Type</param>
    /// <returns>true if the condition satisfies, false otherwise</returns>
    internal bool HasStyleType(string tagName, C1.Win.Xhtml.StyleType styleType)
    {
        // Tags with no rule never match.
        EditorSchema.TagDefinition rule = this.GetElementRule(tagName);
        if (rule == null)
        {
            return false;
        }
        // StyleType.Any matches every tag that has a rule.
        if (styleType != C1.Win.Xhtml.StyleType.Any)
        {
            // Each set bit is tested against its rule checks: Inline with i(), Script with j(),
            // Style with k(), and Block with f(), h(), j() or k(); any one hit is enough.
            if (!((((int)styleType & (int)C1.Win.Xhtml.StyleType.Inline) > 0 && rule.i()) || (((int)styleType & (int)C1.Win.Xhtml.StyleType.Script) > 0 && rule.j()) || (((int)styleType & (int)C1.Win.Xhtml.StyleType.Style) > 0 && rule.k()) || (((int)styleType & (int)C1.Win.Xhtml.StyleType.Block) > 0 && rule.f()) || (((int)styleType & (int)C1.Win.Xhtml.StyleType.Block) > 0 && rule.h()) || (((int)styleType & (int)C1.Win.Xhtml.StyleType.Block) > 0 && rule.j()) || (((int)styleType & (int)C1.Win.Xhtml.StyleType.Block) > 0 && rule.k())))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true if the tag has the layout flag set.
    /// </summary>
    /// <param name="tagName">The Tag name.</param>
    /// <returns>true if the condition satisfies, false otherwise</returns>
    internal bool HasLayoutFlag(string tagName)
    {
        EditorSchema.TagDefinition rule = this.GetElementRule(tagName);
        if (rule == null)
        {
            return false;
        }
        // Only bit 0 of the rule's cwf flags is tested.
        if ((rule.cwf & 1UL) != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Validates document on the basis of set rules.
    /// </summary>
    /// <param name="xDoc">Document.</param>
    /// <param name="html">The html string that needs to be vaidated.</param>
    /// <param name="fragment">If set, the document element is cleaned when validation errors occur.</param>
    /// <param name="validateXml">If set, the error list is cleared and filled.</param>
    /// <param name="strictAlign">If set, align attributes are moved for XHTML Strict.</param>
    /// <param name="keepRelLinks">If set, customized links are left unchanged.</param>
    /// <returns>True if the xml was loaded and conforms to the DTD; False otherwise.</returns>
    private bool LoadAndValidate(XmlDocument xDoc, string html, bool fragment, bool validateXml, bool strictAlign, bool keepRelLinks)
    {
        // The rebuild flag comes from AutoApplyCustomizations.
        return LoadAndValidateCore(xDoc, html, fragment, validateXml, strictAlign, keepRelLinks, _autoApplyCustomizations);
    }

    private bool LoadAndValidateCore(XmlDocument xDoc, string html, bool fragment, bool validateXml, bool strictAlign, bool keepRelLinks, bool rebuildValidatorDefinitions)
    {
        // Only validating loads clear the public messages; a non-validating load leaves the
        // previous messages as they were.
        if (validateXml)
        {
            _messages.Clear();
        }
        // Validation events of this parse alone decide the result below.
        _errorList.Clear();
        // The combined text from DocumentElements.f is what the reader parses.
        html = DocumentElements.f(html, _doctypeHtmlDoc);
        var reader = new System.IO.StringReader(html);
        var xs = new XmlReaderSettings();
        // DTD processing must be set to Parse, since the reader settings otherwise prohibit a
        // DOCTYPE and throw.
        xs.ValidationType = ValidationType.DTD;
        // With a handler attached, validation problems are reported to OnValidationEvent instead
        // of being thrown.
        xs.DtdProcessing = DtdProcessing.Parse;
        // Each validation event adds an entry to _errorList through OnValidationEvent.
        xs.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(OnValidationEvent);
        xs.IgnoreWhitespace = false;
        bool retVal = false;
        try
        {
            //// only the editor's own DTD file can be loaded by the parser
            var resolver = new XmlPreloadedResolver(XmlKnownDtds.None);
            // The DTD bytes are read from disk on every load, so the file just written by WriteDtd
            // is used; XmlKnownDtds.None adds no built-in DTDs.
            resolver.Add(new System.Uri(_friendlyPath, System.UriKind.Absolute), System.IO.File.ReadAllBytes(_friendlyPath));
            xs.XmlResolver = resolver;
            XmlReader xr = XmlReader.Create(reader, xs);
            // Load replaces any previous content of xDoc; malformed markup throws an XmlException,
            // handled below.
            xDoc.Load(xr);
            // The repairs run before the error check, so even a document that failed validation is
            // fixed up.
            ApplyDocumentFixes(xDoc, strictAlign, keepRelLinks);
            // Tables are repaired before ChangeTracker runs.
            TableStructureFixer tables = new TableStructureFixer(xDoc);
            tables.FixAllTables();
            // The using block makes Dispose unhook the document event handlers even if RunFixes
            // throws.
            using (var tracker = new ChangeTracker(xDoc, this))
            {
                tracker.RunFixes(true);
            }

            //// show error messages.
            if (_errorList.Count > 0)
            {
                // Only the first attempt may extend the customization; the retry passes false, so
                // there is at most one retry.
                if (rebuildValidatorDefinitions)
                {
                    bool changed = false;
                    // _validationUtils.b is called before the tree walk that may add elements.
                    _validationUtils.b();
                    // The walk starts at DomHelper.au's result or, when that is null, the document
                    // element, with scope CustomizationScope.c.
                    CollectCustomElements(CustomizationScope.c, DomHelper.au(xDoc) ?? xDoc.DocumentElement, ref changed);
                    if (changed)
                    {
                        //// modified the ruleset and file. So rebuild components.
                        ResetSchema();
                        // After elements were added to the customization, the schema and DTD are
                        // rebuilt and the same text is loaded again into the same document.
                        return LoadAndValidateCore(xDoc, html, fragment, validateXml, strictAlign, keepRelLinks, false);
                    }
                }
                // A fragment that failed validation is cleaned through _cleaner.b and still counts
                // as loaded; a full document returns false with its content left in xDoc.
                if (fragment)
                {
                    _cleaner.b(xDoc.DocumentElement);
                    retVal = true;
                }
            }
            else
            {
                retVal = true;
            }
        }
        catch (System.Exception ex)
        {
            // Exception messages are recorded only when validating, with severity Value2 and a
            // line and position of 0 unless the exception is an XmlException.
            if (validateXml)
            {
                _messages.Add(new ValidateError(Severity.Value2, ex.Message, ex is XmlException ? (ex as XmlException).LineNumber : 0, ex is XmlException ? (ex as XmlException).LinePosition : 0, _doctypeHtmlDoc.Length));
            }
        }
        if (validateXml)
        {
            // Validation events are placed ahead of any exception message.
            _messages.InsertRange(0, _errorList);
        }
        return retVal;
    }

    private void OnValidationEvent(object sender, System.Xml.Schema.ValidationEventArgs args)
    {
        // Warnings map to Severity.Value0 and every other validation severity to Value1.
        this.AddError(args.Severity == System.Xml.Schema.XmlSeverityType.Warning ? Severity.Value0 : Severity.Value1, args.Exception.Message, args.Exception.LineNumber, args.Exception.LinePosition);
    }

    private void AddError(Severity level, string message, int line, int column)
    {
        _errorList.Add(new ValidateError(level, message, line, column, _doctypeHtmlDoc.Length));
    }

    /// <summary>
    /// Initializes the schema.
    /// </summary>
    private void EnsureSchema()
    {
        this.EnsureSchema(UseStrictDoctype());
    }

    /// <summary>
    /// The strict flag matters only when no schema exists; an existing schema is kept as it is.
    /// </summary>
    private void EnsureSchema(bool strict)
    {
        if (_cleaner == null)
        {
            _cleaner = new EditorSchema(this, _validationUtils, strict);
            // Every new schema is followed by a new DTD file, so the two always come from the same
            // customization.
            WriteDtd(strict);
        }
    }

    private void WriteDtd(bool strict)
    {
        string txt;
        // Chooses the strict or transitional DTD resource.
        if (strict)
        {
            txt = C1.Win.Xhtml.Resources.c1_xhtml_strict;
        }
        else
        {
            txt = C1.Win.Xhtml.Resources.c1_xhtml_transitional;
        }
        //// custom
        if (_validationUtils.h())
        {
            //// do inline
            int debut = txt.IndexOf("<!--CUSTOMINLINEBEGIN-->");
            int fin = txt.IndexOf("<!--CUSTOMINLINEEND-->");
            // Keeps the text before the BEGIN marker, the custom text and everything from the END
            // marker on, so the BEGIN marker and anything between the markers are replaced. Each
            // marker must be present in the resource; IndexOf returning -1 makes Substring throw.
            txt = txt.Substring(0, debut) + _validationUtils.ds_ + txt.Substring(fin);
            //// do block
            debut = txt.IndexOf("<!--CUSTOMBLOCKBEGIN-->");
            fin = txt.IndexOf("<!--CUSTOMBLOCKEND-->");
            txt = txt.Substring(0, debut) + _validationUtils.dr_ + txt.Substring(fin);
            //// do container
            debut = txt.IndexOf("<!--CUSTOMCONTAINERBEGIN-->");
            fin = txt.IndexOf("<!--CUSTOMCONTAINEREND-->");
            txt = txt.Substring(0, debut) + _validationUtils.dt_ + txt.Substring(fin);
            //// do tags
            debut = txt.IndexOf("<!--CUSTOMTAGS-->");
            // Custom tags are inserted before the CUSTOMTAGS marker, which stays in place.
            txt = txt.Substring(0, debut) + _validationUtils.du_ + txt.Substring(debut);
        }
        //// custom attributes
        if (_validationUtils.i())
        {
            // Custom attributes replace their marked region the same way, independently of the
            // element sections.
            int debut = txt.IndexOf("<!--CUSTOMATTRIBUTESBEGIN-->");
            int fin = txt.IndexOf("<!--CUSTOMATTRIBUTESEND-->");
            txt = txt.Substring(0, debut) + _validationUtils.dv_ + txt.Substring(fin);
        }
        // The file is overwritten, not appended to; StreamWriter writes UTF-8 by default.
        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(_friendlyPath, false))
        {
            sw.Write(txt);
        }
    }

    /// <summary>
    /// Non-elements end the walk.
    /// </summary>
    private void CollectCustomElements(CustomizationScope scope, XmlNode node, ref bool changed)
    {
        if (!(node is XmlElement))
        {
            return;
        }
        CustomizationScope childScope;
        EditorSchema.TagDefinition rule = _cleaner.d(node.Name);
        // An element with a rule whose cwn is false keeps the rule-based scope: b when i() is set,
        // a when f() is set, otherwise c.
        if (rule != null && !rule.cwn)
        {
            if (rule.i())
            {
                childScope = CustomizationScope.b;
            }
            else if (rule.f())
            {
                childScope = CustomizationScope.a;
            }
            else
            {
                childScope = CustomizationScope.c;
            }
        }
        else
        {
            // Any element without such a rule marks the customization as changed, and
            // _validationUtils.c supplies the scope for its children.
            changed = true;
            childScope = _validationUtils.c(scope, node);
        }
        // Every child is visited, so custom elements nested inside other custom elements are
        // handled too.
        foreach (XmlNode child in node.ChildNodes)
        {
            CollectCustomElements(childScope, child, ref changed);
        }
    }

    /// <summary>
    /// Strict is chosen when _ruleset.g returns Toggle.Value0 for a Toggle.Value0 argument.
    /// </summary>
    private bool UseStrictDoctype()
    {
        return _ruleset.g(Toggle.Value0) == Toggle.Value0;
    }

    /// <summary>
    /// Joins all current messages, in list order.
    /// </summary>
    private string BuildErrorText(bool html)
    {
        StringBuilder text = new StringBuilder();
        foreach (ValidateError error in _messages)
        {
            text.Append(error.Message);
            // Every message, including the last, is followed by the separator.
            text.Append(html ? "<br />" : "\n");
        }
        // The plain-text form is placed into the LoadValidationMessage template; the HTML form is
        // returned bare for the error page.
        if (!html)
        {
            return string.Format(ErrorMessages.LoadValidationMessage, text.ToString());
        }
        return text.ToString();
    }

    /// <summary>
    /// Text, comment and other non-element children are skipped.
    /// </summary>
    private XmlElement FirstElement(XmlNode node)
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
    /// Order matters: meta tags first, then whitespace, then filling empty elements, which needs
    /// the whitespace already collapsed.
    /// </summary>
    private void FinalizeDocument(XmlDocument document, Alignment2 mode)
    {
        System.Text.Encoding encoding = null;
        // _ruleset.f(true) decides whether a non-UTF-8 content type is rewritten; the detected
        // encoding is not used here.
        this.EnsureCharsetMeta(document, _ruleset.f(true), out encoding);
        // Alignment2.Value0 leaves whitespace untouched.
        if (mode != Alignment2.Value0)
        {
            this.CollapseWhitespace(document.DocumentElement, mode);
        }
        bool changed = false;
        // At most ten passes; the loop stops at the first pass that fills nothing.
        for (int i = 0; i < 10; i++)
        {
            bool filled = false;
            this.FillEmptyElements(document.DocumentElement, ref filled);
            if (!filled)
            {
                break;
            }
            changed = true;
            // After each filling pass the document element is handed to _cleaner.b before checking
            // again.
            _cleaner.b(document.DocumentElement);
        }
        // Runs after filling, so an empty body ends up with a paragraph holding a non-breaking
        // space.
        this.EnsureBodyContent(document);
        this.FixScriptTypes(document.DocumentElement, ref changed);
        this.MakeAnchorNamesUnique(document);
    }

    /// <summary>
    /// A document without a root element is left unchanged.
    /// </summary>
    private void MakeAnchorNamesUnique(XmlDocument document)
    {
        XmlElement root = document.DocumentElement;
        if (root == null)
        {
            return;
        }
        XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
        namespaces.AddNamespace("xhtml", root.NamespaceURI);
        List<string> names = new List<string>();
        foreach (var node in root.SelectNodes("//xhtml:a[@name]", namespaces))
        {
            XmlElement anchor = node as XmlElement;
            if (anchor != null)
            {
                // Names are compared in lower case, so "Top" and "top" are duplicates.
                string name = (anchor.GetAttribute("name") ?? string.Empty).ToLowerInvariant();
                if (!string.IsNullOrEmpty(name))
                {
                    // Example: "Top", "top", "top" stay "Top", then become "top2" and "top22",
                    // since "2" is appended until the name is unused.
                    if (names.Contains(name))
                    {
                        while (names.Contains(name))
                        {
                            name += "2";
                        }
                        // Only renamed anchors are written; the first anchor keeps its original
                        // case.
                        anchor.SetAttribute("name", name);
                    }
                    names.Add(name);
                }
            }
        }
    }

    /// <summary>
    /// Cell names handed to DomHelper.ar when align values are moved.
    /// </summary>
    private static readonly List<string> CellTagNames = new List<string> { "td", "th" };
    /// <summary>
    /// Code point 160, U+00A0; used wherever an element must not look empty.
    /// </summary>
    private static char NonBreakingSpace = char.ConvertFromUtf32(160).ToCharArray()[0];
    /// <summary>
    /// Tab is included, so tabs are also turned into spaces.
    /// </summary>
    private static char[] LineBreakChars = new char[] { '\n', '\r', '\t' };
    /// <summary>
    /// Canonical, lower-case param names kept by NormalizeFlashParams; any other param name is
    /// discarded.
    /// </summary>
    private static string[] FlashParams = new string[] { "movie", "play", "loop" };

    /// <summary>
    /// Repairs the structure of the tables in a document.
    /// </summary>
    internal class TableStructureFixer
    {
        /// <summary>
        /// Direct table children with these names stay in place; any other child is moved into the
        /// tbody.
        /// </summary>
        private static List<string> TableChildTags = new List<string>(new[] { "caption", "colgroup", "col", "tbody", "thead", "tfoot" });
        private XmlDocument _document;
        private XmlNamespaceManager _namespaces;
        /// <summary>
        /// Set by CreateElement and by attribute or node changes made by this class.
        /// </summary>
        private bool _changed;

        private const string TableXPath = "//xhtml:table";
        private const string TbodyXPath = "xhtml:tbody";
        /// <summary>
        /// Matches rows directly in the table and rows one level down, such as in thead, tbody or
        /// tfoot.
        /// </summary>
        private const string RowsXPath = "*/xhtml:tr | xhtml:tr";
        private const string ColGroupXPath = "xhtml:colgroup";
        /// <summary>
        /// Matches col elements directly under the context node or one level below it.
        /// </summary>
        private const string ColsXPath = "*/xhtml:col | xhtml:col";
        /// <summary>
        /// td and th cells of rows matched the same way as RowsXPath.
        /// </summary>
        private const string CellsXPath = "*/xhtml:tr/xhtml:td | xhtml:tr/xhtml:td | */xhtml:tr/xhtml:th | xhtml:tr/xhtml:th";

        private const string TbodyTag = "tbody";
        private const string ColGroupTag = "colgroup";
        private const string ColTag = "col";
        private const string TdTag = "td";
        private const string ThTag = "th";
        private const string ParagraphTag = "p";
        private const string SpanAttr = "span";

        private const string ColSpanAttr = "colspan";
        private const string RowSpanAttr = "rowspan";
        private const string WidthAttr = "width";

        /// <summary>
        /// The document must have a root element, whose namespace is bound to the "xhtml" prefix.
        /// </summary>
        public TableStructureFixer(XmlDocument xDoc)
        {
            _document = xDoc;
            _namespaces = new XmlNamespaceManager(_document.NameTable);
            _namespaces.AddNamespace("xhtml", _document.DocumentElement.NamespaceURI);
        }

        /// <summary>
        /// Every table in the document, nested ones included, gets four passes in order: colgroup
        /// spans, col count, tbody and empty cells.
        /// </summary>
        public void FixAllTables()
        {
            XmlNodeList tables = _document.DocumentElement.SelectNodes(TableXPath, _namespaces);
            for (int i = 0; i < tables.Count; i++)
            {
                NormalizeColGroups(tables[i]);
                NormalizeCols(tables[i]);
                EnsureTableBody(tables[i]);
                FillEmptyCells(tables[i]);
            }
        }

        /// <summary>
        /// Returns the first cell in document order, or null when the table has none.
        /// </summary>
        public XmlNode FindFirstCell(XmlNode table)
        {
            XmlNodeList cells = table.SelectNodes(CellsXPath, _namespaces);
            return cells.Count > 0 ? cells[0] : null;
        }

        public bool IsChanged
        {
            get { return _changed; }
        }

        /// <summary>
        /// Create new element
        /// </summary>
        private XmlNode CreateElement(string name)
        {
            // Marks the table as changed whenever an element is created; new elements use the
            // root's namespace.
            _changed = true;
            return _document.CreateElement(name, _document.DocumentElement.NamespaceURI);
        }

        /// <summary>
        /// Parse intValue from attribute
        /// </summary>
        private int GetIntAttribute(XmlAttributeCollection atts, string name, int defValue)
        {
            // Missing, empty or unparsable values fall back to defValue; e.g. "2px" yields the
            // default.
            XmlAttribute att = atts[name];
            int val = defValue;
            if (att != null && !string.IsNullOrEmpty(att.Value))
            {
                try
                {
                    // Convert.ToInt32 throws for bad format or overflow; the catch keeps the
                    // default.
                    val = Convert.ToInt32(att.Value);
                }
                catch
                {
                }
            }
            return val;
        }

        /// <summary>
        /// Set value on attribute, or remove the attribute when the value is empty
        /// </summary>
        private void SetAttribute(XmlNode node, string name, string val)
        {
            // An empty value removes the attribute if present.
            if (string.IsNullOrEmpty(val))
            {
                XmlAttribute existingAtt = node.Attributes[name];
                if (existingAtt != null)
                    node.Attributes.Remove(existingAtt);
            }
            else
            {
                XmlAttribute att = node.OwnerDocument.CreateAttribute(name);
                att.Value = val;
                // SetNamedItem replaces any existing attribute of the same name.
                node.Attributes.SetNamedItem(att);
            }
        }

        /// <summary>
        /// Returns the widest row count of columns and one width per column, -1 where none is
        /// known. A table with no rows returns -1.
        /// </summary>
        private int CountColumns(XmlNode table, out List<int> colWidths)
        {
            colWidths = new List<int>();

            // Rows are numbered in selection order; rowspans are counted against later entries of
            // that list.
            XmlNodeList rows = table.SelectNodes(RowsXPath, _namespaces);
            int rowCount = rows.Count;

            List<int> colCounts = new List<int>(rowCount);
            for (int i = 0; i < rowCount; i++)
            {
                colCounts.Add(0);
            }

            //Count cols
            for (int i = 0; i < rowCount; i++)
            {
                XmlNode row = rows[i];
                for (int j = 0; j < row.ChildNodes.Count; j++)
                {
                    XmlNode cell = row.ChildNodes[j];
                    if (string.Compare(cell.Name, TdTag, true) == 0 || string.Compare(cell.Name, ThTag, true) == 0)
                    {
                        // Spans below 1 are treated as 1.
                        int colSpan = Math.Max(GetIntAttribute(cell.Attributes, ColSpanAttr, 1), 1);
                        int rowSpan = Math.Max(GetIntAttribute(cell.Attributes, RowSpanAttr, 1), 1);
                        for (int r = 0; r < rowSpan; r++)
                        {
                            // A rowspan reaching past the last row is cut off there.
                            if (i + r >= rowCount)
                                break;
                            colCounts[i + r] += colSpan;
                        }
                        // Only single-column cells supply widths; the first width found for each
                        // column position is kept.
                        if (colSpan == 1)
                        {
                            // A width below -1 counts as unknown.
                            int colWidth = Math.Max(GetIntAttribute(cell.Attributes, WidthAttr, -1), -1);
                            int c = colCounts[i];
                            while (colWidths.Count < c)
                                colWidths.Add(-1);
                            // Example: row 0 holds td colspan=2 and td width=50, row 1 holds one
                            // td; counts become 3 and 1, widths become [-1, -1, 50], and 3 is
                            // returned.
                            if (colWidths[c - 1] == -1)
                                colWidths[c - 1] = colWidth;
                        }
                    }
                }
            }

            // Starts at -1, so zero rows give -1 and no widths.
            int colTotal = -1;
            for (int i = 0; i < rowCount; i++)
            {
                colTotal = Math.Max(colTotal, colCounts[i]);
            }
            while (colWidths.Count < colTotal)
                colWidths.Add(-1);

            // The width list is padded so it has at least colTotal entries.
            return colTotal;
        }

        /// <summary>
        /// Ensure number of child cols matches the span of each colgroup
        /// </summary>
        private void NormalizeColGroups(XmlNode table)
        {
            // Only colgroup elements directly in the table are processed.
            XmlNodeList colGroups = table.SelectNodes(ColGroupXPath, _namespaces);

            for (int i = 0; i < colGroups.Count; i++)
            {
                // The colgroup span is read with a minimum of 1.
                int colgroupSpan = Math.Max(GetIntAttribute(colGroups[i].Attributes, SpanAttr, 1), 1);
                int actualSpan = 0;

                // Sums the spans of cols inside the colgroup, each at least 1.
                XmlNodeList cols = colGroups[i].SelectNodes(ColsXPath, _namespaces);
                for (int j = 0; j < cols.Count; j++)
                {
                    actualSpan += Math.Max(GetIntAttribute(cols[j].Attributes, SpanAttr, 1), 1);
                }

                // Missing columns are appended as plain col elements; e.g. span 4 with one col of
                // span 2 adds two cols. Extra cols are left as they are.
                if (colgroupSpan > actualSpan)
                {
                    for (int j = 0; j < colgroupSpan - actualSpan; j++)
                    {
                        colGroups[i].AppendChild(CreateElement(ColTag));
                    }
                }

                //Remove colgroup span, col should be the only one with col count
                XmlAttribute span = colGroups[i].Attributes[SpanAttr];
                // The span is removed in every case, so only col elements carry the count
                // afterwards.
                if (span != null)
                {
                    colGroups[i].Attributes.Remove(span);
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Ensure col count matches max col count of table
        /// </summary>
        private void NormalizeCols(XmlNode table)
        {
            // Cols directly in the table or inside its colgroups are counted against the columns
            // found in the rows.
            XmlNodeList cols = table.SelectNodes(ColsXPath, _namespaces);
            List<int> colWidths;
            int colTotal = CountColumns(table, out colWidths);

            // Without cols, a colgroup is prepended with one col per column, copying widths
            // greater than zero.
            if (cols.Count == 0)
            {
                /* Insert correct number of cols */
                XmlNode colGroup = table.PrependChild(CreateElement(ColGroupTag));
                for (int i = 0; i < colTotal; i++)
                {
                    XmlNode col = CreateElement(ColTag);
                    if (colWidths[i] > 0)
                        SetAttribute(col, WidthAttr, colWidths[i].ToString());
                    colGroup.AppendChild(col);
                }
            }
            else
            {
                /* Remove or adjust unwanted cols */
                int actualCols = 0;
                // Walks the cols in order, adding up their spans until the total reaches the
                // table's column count.
                for (int i = 0; i < cols.Count; i++)
                {
                    XmlNode col = cols[i];
                    int colSpan = Math.Max(GetIntAttribute(col.Attributes, SpanAttr, 1), 1);

                    actualCols += colSpan;
                    // At the col where the count is reached, its span is reduced to fit and
                    // following col siblings in the same parent are removed.
                    if (actualCols >= colTotal)
                    {
                        // Example: 3 columns and two cols of span 2 give 4 at the second col, so
                        // its span becomes 2 - 1 = 1 and the attribute is removed.
                        int colSpanChange = colSpan - (actualCols - colTotal);
                        if (colSpanChange != colSpan)
                        {
                            SetAttribute(col, SpanAttr, colSpanChange == 1 ? "" : colSpanChange.ToString());
                        }

                        // Only siblings in the same parent as this col are removed.
                        while (col.NextSibling != null && col.NextSibling.Name == ColTag)
                        {
                            col.ParentNode.RemoveChild(col.NextSibling);
                        }

                        return;
                    }
                }

                /* Add missing cols at end */
                XmlNode lastCol = cols[cols.Count - 1];
                // Too few cols: plain cols are added right after the last one; e.g. 5 columns and
                // two cols add three.
                for (int i = 0; i < colTotal - actualCols; i++)
                {
                    lastCol.ParentNode.InsertAfter(CreateElement(ColTag), lastCol);
                }
            }
        }

        /// <summary>
        /// Fix table structure for non-conformed HTML
        /// </summary>
        private void EnsureTableBody(XmlNode table)
        {
            //Ensure tbody exists
            XmlNode tbody = table.SelectSingleNode(TbodyXPath, _namespaces);
            // Uses the first direct tbody, appending a new one at the end when there is none.
            if (tbody == null)
                tbody = table.AppendChild(CreateElement(TbodyTag));

            //Move stray nodes into the tbody
            for (int i = table.ChildNodes.Count - 1; i >= 0; i--)
            {
                // Children are walked from last to first; each move takes the child out of the
                // table, which leaves the lower indices valid, and prepending keeps the original
                // order.
                XmlNode child = table.ChildNodes[i];
                if (!TableChildTags.Contains(child.Name.ToLowerInvariant()))
                {
                    // Moved are children not named in TableChildTags that either fail DomHelper.n
                    // or have a value DocumentElements.m accepts.
                    if (!DomHelper.n(child) || DocumentElements.m(child.Value))
                    {
                        // Example: children [tr1, tr2, tbody] leave the tbody as tr1, tr2, then
                        // its previous rows.
                        tbody.PrependChild(child);
                        _changed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Ensure all cells non-empty
        /// </summary>
        private void FillEmptyCells(XmlNode table)
        {
            // Cells in nested tables are not matched because the paths stay within this table's
            // rows.
            XmlNodeList cells = table.SelectNodes(CellsXPath, _namespaces);
            for (int i = 0; i < cells.Count; i++)
            {
                XmlNode cell = cells[i];
                // An empty cell gets a paragraph holding DocumentElements.ctl as text.
                if (cell.ChildNodes.Count == 0)
                {
                    XmlNode p = CreateElement(ParagraphTag);
                    p.AppendChild(_document.CreateTextNode(DocumentElements.ctl));
                    cell.AppendChild(p);
                }
                else if (cell.ChildNodes.Count == 1)
                {
                    // A single text or whitespace child is moved into a new paragraph that is
                    // appended to the cell; a single element child is left alone.
                    XmlNode child = cell.ChildNodes[0];
                    if (child.NodeType == XmlNodeType.Text || child.NodeType == XmlNodeType.Whitespace || child.NodeType == XmlNodeType.SignificantWhitespace)
                    {
                        XmlNode p = CreateElement(ParagraphTag);
                        p.AppendChild(child);
                        cell.AppendChild(p);
                    }
                }
                else
                {
                    // Cells with two or more children have their runs of inline content grouped.
                    WrapLooseContent(cell);
                }
            }
        }

        /// <summary>
        /// Group orphaned content in cell with P tags
        /// </summary>
        private void WrapLooseContent(XmlNode cell)
        {
            // Walks the cell's children; non-inline nodes are stepped over, and each run of inline
            // content is moved into a new paragraph.
            XmlNode text = cell.FirstChild;

            while (text != null)
            {
                // Whitespace nodes never start a run, since they are neither inline names nor Text
                // nodes.
                if (!IsInlineContent(text))
                {
                    text = text.NextSibling;
                    continue;
                }

                //Insert P
                XmlNode p = CreateElement(ParagraphTag);
                // The paragraph is placed right before the run so its position in the cell is
                // kept.
                cell.InsertBefore(p, text);

                // tail ends up as the last inline node of the run; whitespace between inline nodes
                // is included, trailing whitespace is not.
                XmlNode tail = text;
                text = text.NextSibling;
                while (text != null)
                {
                    // Whitespace between inline nodes does not end the run; any other node does.
                    if (IsInlineContent(text))
                    {
                        tail = text;
                        text = text.NextSibling;
                        continue;
                    }
                    else if (text.NodeType == XmlNodeType.Whitespace || text.NodeType == XmlNodeType.SignificantWhitespace)
                    {
                        text = text.NextSibling;
                        continue;
                    }
                    else
                        break;
                }

                //Move nodes
                while (p.LastChild != tail)
                {
                    // Moves the run into the paragraph one sibling at a time until tail is its
                    // last child.
                    p.AppendChild(p.NextSibling);
                }
                // Resumes after the paragraph. Example: ["a", b, whitespace, div, "c"] becomes
                // [p("a", b), whitespace, div, p("c")].
                text = p.NextSibling;
            }
        }

        /// <summary>
        /// Inline means a lower-cased name in DocumentElements.cts or a Text node.
        /// </summary>
        private bool IsInlineContent(XmlNode node)
        {
            return DocumentElements.cts.Contains(node.Name.ToLowerInvariant()) ||
                   node.NodeType == XmlNodeType.Text;
        }
    }

    /// <summary>
    /// Moves or strips misplaced table rows and cells and records whether the document changed.
    /// </summary>
    internal sealed class ChangeTracker : IDisposable
    {
        private XhtmlProcessor _processor;
        private XmlDocument _document;
        /// <summary>
        /// Each path matches elements by name and exact class value from AttributeKeys, anywhere in
        /// the document.
        /// </summary>
        private static readonly string TableXPath = string.Format("//xhtml:{0}[@class='{1}']", AttributeKeys.ElementNames.v, AttributeKeys.AttributeNames.p);
        /// <summary>
        /// Row and cell paths select the same element name and differ only in the class value.
        /// </summary>
        private static readonly string RowXPath = string.Format("//xhtml:{0}[@class='{1}']", AttributeKeys.ElementNames.w, AttributeKeys.AttributeNames.q);
        private static readonly string CellXPath = string.Format("//xhtml:{0}[@class='{1}']", AttributeKeys.ElementNames.w, AttributeKeys.AttributeNames.r);
        /// <summary>
        /// Placeholders are matched by their own element name and class.
        /// </summary>
        private static readonly string PlaceholderXPath = string.Format("//xhtml:{0}[@class='{1}']", AttributeKeys.ElementNames.x, AttributeKeys.AttributeNames.t);

        /// <summary>
        /// Namespace manager for navigation, typically xhtml
        /// </summary>
        private XmlNamespaceManager _namespaces;

        /// <summary>
        /// Set when the document changed.
        /// </summary>
        private bool _changed;

        /// <summary>
        /// The document needs a root element for the namespace.
        /// </summary>
        public ChangeTracker(XmlDocument xDoc, XhtmlProcessor parent)
        {
            _document = xDoc;
            _processor = parent;
            _namespaces = new XmlNamespaceManager(_document.NameTable);
            _namespaces.AddNamespace("xhtml", _document.DocumentElement.NamespaceURI);
            // Any change, insertion or removal in the document sets _changed until Dispose removes
            // the handlers.
            xDoc.NodeChanged += new XmlNodeChangedEventHandler(OnNodeChanged);
            xDoc.NodeInserted += new XmlNodeChangedEventHandler(OnNodeChanged);
            xDoc.NodeRemoved += new XmlNodeChangedEventHandler(OnNodeChanged);
        }

        /// <summary>
        /// Passes in order: keep and position the first table, check rows, check cells, check
        /// placeholders, gather unreferenced rows, then clean the table's direct children.
        /// </summary>
        public void RunFixes(bool removeGarbage)
        {
            // find our existing table structures
            XmlNodeList tables = _document.DocumentElement.SelectNodes(TableXPath, _namespaces);
            XmlNode table = null;

            // move the first table to the front of the body and strip the others
            if (tables.Count > 0)
            {
                // Only the first matching table is kept; later matches are passed to DomHelper.aj.
                table = tables[0];
                XmlNode parent = table.ParentNode;
                if (parent != null)
                {
                    XmlNode body = DomHelper.au(_document);
                    if (body != null)
                    {
                        // The table is moved to the front of the body when it sits elsewhere, or
                        // when a non-blank node precedes it in the body.
                        if (parent != body)
                        {
                            if (body != null)
                                body.PrependChild(table);
                        }
                        // else table is in the body; check no content precedes it
                        else
                        {
                            // Blank whitespace in front of the table does not force a move.
                            XmlNode prev = table.PreviousSibling;
                            while (prev != null && _processor.IsBlankText(prev))
                                prev = prev.PreviousSibling;

                            if (prev != null && !_processor.IsBlankText(prev))
                                body.PrependChild(table);
                        }
                    }
                }

                // ditch all but first
                for (int i = 1; i < tables.Count; i++)
                {
                    // Tables after the first are passed to DomHelper.aj.
                    DomHelper.aj(tables[i]);
                }
            }

            // check rows and columns
            List<XmlNode> all = new List<XmlNode>();
            List<XmlNode> valid = new List<XmlNode>();
            List<XmlNode> validtables = new List<XmlNode>();

            // process rows
            XmlNodeList rows = _document.DocumentElement.SelectNodes(RowXPath, _namespaces);
            // With removeGarbage, rows not directly in the kept table are collected for removal;
            // other rows are cleaned and recorded as valid.
            foreach (XmlNode row in rows)
            {
                XmlNode box = row.ParentNode;
                // Without removeGarbage, every row is cleaned and none is collected.
                if (removeGarbage)
                {
                    if (table == null || box != table)
                    {
                        all.Add(row);
                        continue;
                    }
                }

                this.CleanRow(row, false);
                // validtables holds the valid rows, not tables.
                validtables.Add(row);
            }

            // process cells
            XmlNodeList cells = _document.DocumentElement.SelectNodes(CellXPath, _namespaces);
            // Cells are valid only when their parent is a valid row; valid cells have only their
            // formatting stripped.
            foreach (XmlNode cell in cells)
            {
                XmlNode row = cell.ParentNode;
                // Without removeGarbage, every cell is kept.
                if (removeGarbage && !validtables.Contains(row))
                {
                    all.Add(cell);
                    continue;
                }
                // keep is true for cells, so CleanRow does only StripFormatting.
                this.CleanRow(cell, true);
            }

            // process placeholders referring to rows
            XmlNodeList placeholders = _document.DocumentElement.SelectNodes(PlaceholderXPath, _namespaces);
            // Every placeholder loses its children; with removeGarbage, one whose id does not lead
            // to a valid row is also collected.
            foreach (XmlNode placeholder in placeholders)
            {
                if (removeGarbage)
                {
                    // The id goes through DomHelper.ba and DocumentElements.w before
                    // DocumentElements.s looks up the referenced node.
                    string id = DocumentElements.w(DomHelper.ba(placeholder, "id"));
                    XmlNode referenced = DocumentElements.s(_document, id);
                    // A placeholder pointing to a valid row marks that row as referenced.
                    if (referenced == null || !validtables.Contains(referenced))
                    {
                        all.Add(placeholder);
                    }
                    else
                    {
                        valid.Add(referenced);
                    }
                }

                // Children are cleared whether or not the placeholder is kept.
                this.ClearChildren(placeholder);
            }

            if (removeGarbage)
            {
                // rows not referenced by any placeholder are garbage
                foreach (XmlNode row in rows)
                {
                    // Rows no placeholder references are collected too, each only once.
                    if (!valid.Contains(row) && !all.Contains(row))
                    {
                        all.Add(row);
                    }
                }

                // process garbage
                foreach (XmlNode rem in all)
                {
                    // Everything collected is passed to DomHelper.aj only after all lists are
                    // built, so the checks above see the tree as it was.
                    DomHelper.aj(rem);
                }
            }

            // Runs only when a table was found at the start.
            if (table != null)
            {
                // then strip misplaced content from the table
                this.RemoveMisplacedContent(table);
            }
        }

        /// <summary>
        /// True once any node event fired while the handlers were attached, including events caused
        /// by other code.
        /// </summary>
        public bool HasChanges
        {
            get { return _changed; }
        }

        /// <summary>
        /// Remove misplaced tags/garbage in table
        /// </summary>
        private void RemoveMisplacedContent(XmlNode table)
        {
            // last records whether the table has at least one matching row as a direct child.
            bool last = false;
            List<XmlNode> remove = new List<XmlNode>();
            // Nodes are collected and handled after the loop because the child list cannot change
            // while it is enumerated.
            foreach (XmlNode node in table.ChildNodes)
            {
                // Row children are kept and mark the table as used.
                if (node.Name == AttributeKeys.ElementNames.w && DomHelper.ba(node, "class") == AttributeKeys.AttributeNames.q)
                {
                    last = true;
                    continue;
                }

                // Any non-blank child that is not a matching row is collected.
                if (!_processor.IsBlankText(node))
                {
                    remove.Add(node);
                    continue;
                }
            }

            // cleanup
            foreach (XmlNode rem in remove)
                DomHelper.aj(rem);

            // strip if needed
            if (!last)
                DomHelper.aj(table);
        }

        /// <summary>
        /// Clean inner invalid formatting for misplaced row/cell
        /// </summary>
        private void CleanRow(XmlNode row, bool keep)
        {
            // Formatting is stripped from both rows and cells.
            this.StripFormatting(row);
            // Cells stop after stripping; rows also have stray content after their cells moved in
            // front of the cells.
            if (!keep)
            {
                List<XmlNode> replace = new List<XmlNode>();
                XmlNode prev = null;
                XmlNode tag = null;
                bool cur = false;
                // tag becomes the node before the first matching cell, or null when that cell is
                // the first child.
                foreach (XmlNode node in row.ChildNodes)
                {
                    // Cells are recognised by element name and the cell class.
                    if (node.Name == AttributeKeys.ElementNames.w && DomHelper.ba(node, "class") == AttributeKeys.AttributeNames.r)
                    {
                        if (!cur)
                            tag = prev;
                        cur = true;
                    }
                    //move remainder of garbage
                    else if (cur && !_processor.IsBlankText(node))
                    {
                        // After the first cell, any non-blank node that is not a cell is
                        // collected.
                        replace.Add(node);
                    }

                    prev = node;
                }

                // Reversed because each node is inserted right after the same anchor; the last
                // inserted ends up first, so the original order returns.
                replace.Reverse();
                foreach (XmlNode rem in replace)
                {
                    // Text nodes go in as what DomHelper.h returns for them with a "p" name list;
                    // others move as they are. With a null tag, InsertAfter inserts at the start
                    // of the row.
                    if (DomHelper.n(rem))
                        row.InsertAfter(DomHelper.h(rem, new string[] { "p" }), tag);
                    else
                        row.InsertAfter(rem, tag);
                }
            }
        }

        /// <summary>
        /// Remove contents of the node completely
        /// </summary>
        private void ClearChildren(XmlNode node)
        {
            // Removes every child, leaving the placeholder element itself empty.
            while (node.HasChildNodes)
            {
                node.RemoveChild(node.FirstChild);
            }
        }

        /// <summary>
        /// Strip internal formatting
        /// </summary>
        private void StripFormatting(XmlNode node)
        {
            // Only direct child elements are checked; those not collected are searched
            // recursively.
            List<XmlNode> clean = new List<XmlNode>();
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlElement)
                {
                    string name = child.Name;
                    // Images, maps, areas, objects, params and elements whose id passes
                    // DocumentElements.t are collected.
                    if (name == "img" || name == "map" || name == "area" || name == "object" || name == "param" || name == "img" || DocumentElements.t(DomHelper.ba(child, "id")))
                    {
                        clean.Add(child);
                        continue;
                    }

                    // Other elements are collected when their rule has k() or l() set.
                    EditorSchema.TagDefinition info = _processor.GetElementRule(child.Name);
                    if (info != null)
                    {
                        // Elements without a rule are never collected, but their children are
                        // still searched.
                        if (info.k() || info.l())
                        {
                            clean.Add(child);
                            continue;
                        }
                    }

                    //recurse
                    this.StripFormatting(child as XmlElement);
                }
            }

            // Collected elements are passed to DomHelper.aj after the loop so the child list is
            // not changed during enumeration.
            foreach (XmlNode rem in clean)
                DomHelper.aj(rem);
        }

        /// <summary>
        /// Shared by the change, insert and remove events.
        /// </summary>
        void OnNodeChanged(object sender, XmlNodeChangedEventArgs e)
        {
            _changed = true;
        }

        /// <summary>
        /// Must be called, as the using block in LoadAndValidateCore does, so the handlers stop
        /// tracking the document; the tracker cannot be used afterwards.
        /// </summary>
        public void Dispose()
        {
            // New delegates for the same instance and method compare equal, so this detaches the
            // handlers added in the constructor.
            _document.NodeChanged -= new XmlNodeChangedEventHandler(OnNodeChanged);
            _document.NodeInserted -= new XmlNodeChangedEventHandler(OnNodeChanged);
            _document.NodeRemoved -= new XmlNodeChangedEventHandler(OnNodeChanged);
            // References are cleared, so any further RunFixes call throws.
            _document = null;
            _processor = null;
            GC.SuppressFinalize(this);
        }
    }
}
