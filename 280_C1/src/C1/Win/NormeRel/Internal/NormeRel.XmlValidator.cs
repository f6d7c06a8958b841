/*
 * Validates and repairs XHTML markup for an editor. Strings are loaded into XmlDocuments through a
 * DTD-validating reader, then fixed up for tables, comment blocks, whitespace, charset, anchors
 * and URLs. The XHTMLSchema object in _Xhtml is built lazily by CheckCustomSchema, which also
 * writes the DTD with custom tag definitions spliced in to a temporary file. ResetSchema and
 * LoadCustomization clear the cached schema so the next access rebuilds it. ValidateXmlDocument
 * gathers reader events into a temporary list and publishes them to _ValidateErrors.
 * LoadXmlDocument uses that list for its prompt and for its fallback error page. GetXs produces a
 * matching XSD with the same custom tags.
 */
namespace C1.Win.NormeRel.Internal
{
	#region Using
	using System;
	using System.Xml;
	using System.Xml.Schema;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using C1.Win.Util.Sgml;
	using C1.Win.NormeRel.Resources;
	using C1.Win.Util;
	using C1.Win.NormeRel.Internal.HTML;
	using System.ComponentModel;
	using System.Resources;
	using System.Web.UI;
	#endregion

	/// <summary>
	/// No member takes a lock, and every public entry point shares the cached _Xhtml schema, the
	/// temp DTD file and the two error lists. Overlapping calls would therefore see each other's
	/// state.
	/// </summary>
	internal class XmlValidator
	{
		#region Fields
		private const string	CustomTagPrefix		= "c1";
		/// <summary>
		/// The non-breaking space character (U+00A0). It is written into paragraphs, cells and
		/// bodies that would otherwise hold no visible text.
		/// </summary>
		private static char		NBSP				= Char.ConvertFromUtf32(0xA0).ToCharArray()[0];
		/// <summary>
		/// Any of these characters in a text node makes ConvertText rewrite that node, turning each
		/// line break or tab into a single space.
		/// </summary>
		private static char[]	EOL					= { '\n', '\r', '\t' };
		/// <summary>
		/// Names of the param children kept inside a Flash object by RemoveUnsignificantWhiteSpace.
		/// Matching is case-insensitive, and a match is rewritten to this lowercase spelling.
		/// </summary>
		private static string[] allowedObjectSubTags = new string[] { "movie", "play", "loop" };
		/// <summary>
		/// Used by CorrectAttributes to find the nearest enclosing table cell, which receives the
		/// align value of a block element inside it.
		/// </summary>
		private static readonly List<string> TableCellTags = new List<string>(new string[] { "td", "th" });
        /// <summary>
        /// Namespace URI bound to the "xs" prefix when GetXs and the Append* methods query and
        /// extend the XSD resource.
        /// </summary>
        private const string CustomTagSchemaNamespace = "http://www.w3.org/2001/XMLSchema";

		private NormeRel					_Editor;

		private CustomTagSupport			_CustomTags;
		private XHTMLSchema					_Xhtml;
		/// <summary>
		/// Four converters with different module flag sets. Strict serves SetHTMLElementToXmlNode.
		/// StrictUnwrap serves CorrectHTMLString and CorrectObjectTag. Transitional and
		/// TransitionalUnwrap serve LoadXmlDocument with and without the XHTML DTD.
		/// </summary>
		private XHTMLConverter				_XhtmlConverterStrict;
		private XHTMLConverter				_XhtmlConverterStrictUnwrap;
		private XHTMLConverter				_XhtmlConverterTransitional;
		private XHTMLConverter				_XhtmlConverterTransitionalUnwrap;
		/// <summary>
		/// Result of the last validation run with checkContent set. It is cleared at the start of
		/// such a run and refilled at its end.
		/// </summary>
		private List<ValidateError>			_ValidateErrors;
		/// <summary>
		/// Collects reader validation events for the current ValidateXmlDocument call only; it is
		/// cleared at the start of every call.
		/// </summary>
		private List<ValidateError>			_ValidateErrorsTemp;

		/// <summary>
		/// Created by Path.GetTempFileName as an empty file. PrepareDTDCustom overwrites it with
		/// the DTD text, and the finalizer deletes it.
		/// </summary>
		private string						_DTDFileName;

		/// <summary>
		/// Built by formatting Const.DTD.CustomDTD with the temp DTD path. ValidateXmlDocument
		/// substitutes it into the document type declaration, and its length is passed into every
		/// ValidateError.
		/// </summary>
		private string						_CustomDTDFileName;

		/// <summary>
		/// Counter behind GetNextID. Only SetIDs(XmlDocument) resets it, so IDs generated between
		/// resets keep increasing.
		/// </summary>
		private ulong						_GetNextIDCounter;
		#endregion

		#region Constructor & Destructor
		/// <summary>
		/// Creates the temp file at once but writes no DTD yet. _Xhtml stays null, so the first
		/// schema access builds the schema and writes the DTD.
		/// </summary>
		public XmlValidator(NormeRel editor)
		{
			_Editor = editor;

			_ValidateErrors = new List<ValidateError>();
			_ValidateErrorsTemp = new List<ValidateError>();

			_CustomTags = new CustomTagSupport(editor);

			_DTDFileName = Path.GetTempFileName();

			_CustomDTDFileName = String.Format( Const.DTD.CustomDTD, _DTDFileName );
						
			_XhtmlConverterStrict = new XHTMLConverter( XHTMLModule.Strict );
			_XhtmlConverterStrictUnwrap = new XHTMLConverter( XHTMLModule.Strict | XHTMLModule.Unwrap );
			_XhtmlConverterTransitionalUnwrap = new XHTMLConverter( XHTMLModule.Encoding | XHTMLModule.Tid );
			_XhtmlConverterTransitional = new XHTMLConverter( XHTMLModule.Encoding | XHTMLModule.Tid | XHTMLModule.Ctdtta );

			_Xhtml = null;
		}

		/// <summary>
		/// An exception escaping a .NET finalizer would end the process, so a failed delete of the
		/// temp DTD is swallowed.
		/// </summary>
		~XmlValidator()
		{
			try
			{
				File.Delete(_DTDFileName);
			}
			catch
			{
			}
		}

		#endregion

		#region Properties
		internal CustomTagSupport CustomTags
		{
			get {
					return _CustomTags;
				}
			set {
					_CustomTags = value;
				}
		}

		#endregion
		/// <summary>
		/// Gets the next temporary ID for ID values generated in the editor
		/// </summary>
		/// <returns>String id made of the temporary ID prefix and the unique value of the generated ids counter</returns>
		internal string GetNextID()
		{
			// The counter is incremented before use, so after a reset three calls yield the prefix
			// followed by 1, 2 and 3.
			_GetNextIDCounter++;
			return Const.IDs.PrefixTempID + _GetNextIDCounter;
		}

		/// <summary>
		/// Starts numbering from zero and walks the whole tree with one shared table of IDs already
		/// seen. The Hashtable is used only as a set, holding null values.
		/// </summary>
		internal void SetIDs(XmlDocument document)
		{
			_GetNextIDCounter = 0;
			Hashtable tagIDs = new Hashtable();
			SetIDs(document.DocumentElement, tagIDs);
		}

		/// <summary>
		/// Each element is assigned before its children. Document order therefore decides which of
		/// two equal IDs keeps the original value and which gets renamed.
		/// </summary>
		internal void SetIDs(XmlNode node, Hashtable ids)
		{
			if (node == null) return;

			if (node is XmlElement)
			{
				CreateID(node as XmlElement, ids);
			}
			foreach (XmlNode item in node.ChildNodes)
			{
				SetIDs(item, ids);
			}
		}

		/// <summary>
		/// Strips only IDs that begin with the temporary prefix, the form GetNextID produces, and
		/// leaves author-supplied IDs untouched throughout the subtree.
		/// </summary>
		internal void RemoveIDs(XmlNode node)
		{
			if (node == null) return;
			if (node is XmlElement)
			{
				XmlElement el = node as XmlElement;
				string elid = el.GetAttribute(Const.IDs.ID);
				if (elid.StartsWith(Const.IDs.PrefixTempID))
				{
					el.RemoveAttribute(Const.IDs.ID);
				}
			}
			foreach (XmlNode item in node.ChildNodes)
			{
				RemoveIDs(item);
			}
		}

		/// <summary>
		/// Without an id the element gets a fresh temporary ID. A unique id is kept. A duplicate
		/// author id gets the smallest numeric suffix not yet taken, and a duplicate temporary id
		/// is replaced by a fresh one. When ids is null, uniqueness is checked by looking the value
		/// up in the owner document instead of in the table.
		/// </summary>
		internal void CreateID(XmlElement element, Hashtable ids)
		{
			string id = element.GetAttribute(Const.IDs.ID);
			string newID = null;

			if (!string.IsNullOrEmpty(id))
			{
				// With a table, only IDs recorded earlier in the same walk count as taken. Without
				// one, any element of the owner document that Common.GetXmlElementById finds
				// counts.
				bool idExists = (ids != null)
					? ids.Contains(id)
					: (Common.GetXmlElementById(element.OwnerDocument, id) != null);

				if (idExists)
				{
					if (!id.StartsWith(Const.IDs.PrefixTempID))
					{
						// Example: if "intro" and "intro1" are already taken, the loop tries
						// "intro1" and then settles on "intro2".
						int counter = 1;
						do
						{
							newID = id + counter;
							counter++;
						}
						while ((ids != null)
							? ids.Contains(newID)
							: (Common.GetXmlElementById(element.OwnerDocument, newID) != null));
					}
					else
					{
						newID = GetNextID();
					}
				}
			}
			else
			{
				newID = GetNextID();
			}

			if (newID != null)
			{
				element.SetAttribute(Const.IDs.ID, newID);
				id = newID;
			}
			// Records the final value, whether kept or newly assigned, so later elements in the
			// walk treat it as taken.
			if (ids != null)
			{
				ids[id] = null;
			}
		}


		#region IMPLEMENTATION
		#region PUBLIC

		/// <summary>
		/// Drops the cached schema and rebuilds it at once for the editor's current XHTML type,
		/// which also rewrites the temp DTD file.
		/// </summary>
		public void ResetSchema()
		{
			_Xhtml = null;
			CheckCustomSchema();
		}

		public void CheckNode(XmlNode node)
		{
			CheckNode(node, false);
		}

		public void CheckNode(XmlNode node, bool postProcess)
		{
			CheckNode(node, postProcess, IsStrictXhtmlType());
		}

		/// <summary>
		/// CheckCustomSchema builds the schema only when none is cached, so strict takes effect
		/// only on that first build. postProcess runs the document-level ConvertText in Remove mode
		/// on the whole owner document, not just on this node.
		/// </summary>
		internal void CheckNode(XmlNode node, bool postProcess, bool strict)
		{
			CheckCustomSchema(strict);

			_Xhtml.CheckNode(node);
			if (postProcess)
			{
				ConvertText(node.OwnerDocument, ConvertExtraWhitespacesMode.Remove);
			}
		}

		public void LoadCustomization(string info)
		{
			LoadCustomization(info, IsStrictXhtmlType());
		}

		/// <summary>
		/// The DTD file is rewritten immediately with the new tags. The schema is then discarded so
		/// the next access rebuilds it from the new definitions.
		/// </summary>
		internal void LoadCustomization(string info, bool strict)
		{
			CustomTags.Load(info);
			PrepareDTDCustom(strict);
			_Xhtml = null;
		}

		public string ConvertToHTML(string xml, bool convertFragment)
		{
			return ConvertToHTML(xml, convertFragment, true);
		}

		/// <summary>
		/// A fragment returns the content of the wrapping root element; a full document returns the
		/// root element's markup itself.
		/// </summary>
		public string ConvertToHTML(string xml, bool convertFragment, bool convertAnchorsToCustomBookmarks)
		{
			XmlElement element = ConvertToHTMLModeElement(xml, convertFragment, convertAnchorsToCustomBookmarks);

			if ( !convertFragment )
			{
				return element.OuterXml;
			}
			return element.InnerXml;
		}

		public XmlElement ConvertToHTMLModeElement(string xml, bool convertFragment)
		{
			return ConvertToHTMLModeElement(xml, convertFragment, true);
		}

		/// <summary>
		/// The element returned is the document element of a new document built by
		/// Common.CreateXmlDocument. Custom tags are converted to HTML in place before empty
		/// elements are normalised.
		/// </summary>
		public XmlElement ConvertToHTMLModeElement(string xml, bool convertFragment, bool convertAnchorsToCustomBookmarks)
		{
			XmlDocument doc = Common.CreateXmlDocument(xml, convertFragment);

			XmlElement cDiv = doc.DocumentElement;

			_CustomTags.ConvertToHTML(cDiv, convertAnchorsToCustomBookmarks);
			Common.SetEmptyElements(cDiv);

			return cDiv;
		}

		/// <summary>
		/// Same conversion as ConvertToHTMLModeElement, done in place on a node the caller already
		/// holds.
		/// </summary>
		public void ConvertToHTML(XmlNode node)
		{
			_CustomTags.ConvertToHTML(node);
			Common.SetEmptyElements(node);
		}

		/// <summary>
		/// Copies a browser element's markup into node. The markup passes through the strict
		/// converter, custom-tag conversion, a schema check and ConvertText in Allow mode with URL
		/// correction against url. Only the content of the first element of the checked result is
		/// kept. A paragraph that ends up without text may get a non-breaking space back when the
		/// browser's own markup for it holds &amp;nbsp;.
		/// </summary>
		public void SetHTMLElementToXmlNode(IHTMLElement element, XmlNode node, string url)
		{
			string text = element.outerHTML;
			if (string.IsNullOrEmpty(text))
			{
				node.InnerXml = string.Empty;
				return;
			}
			text = _XhtmlConverterStrict.Convert(text);

			bool textContainTags = Common.TextContainsTags(text);
			// Text without tags skips the schema pass and becomes the node content directly.
			if (!textContainTags)
			{
				node.InnerXml = text;
				return;
			}

			// Needed before _Xhtml is used below, since the schema may not have been built yet.
			CheckCustomSchema();

			bool isCorrected = false;

			text = _CustomTags.ConvertToXML(text, ref isCorrected);
			// Returns a wrapper node around the checked markup. The call may set isCorrected, and
			// its value is not used further in this method.
			XmlNode cDiv = _Xhtml.CheckText(text, ref isCorrected, false);

			ConvertText(cDiv, ConvertExtraWhitespacesMode.Allow, url);
			// The wrapper's first element child stands for the converted browser element; only
			// that element's inner content is copied into node.
			XmlElement child = GetFirstElement(cDiv);
			if (child != null)
			{
				node.InnerXml = child.InnerXml;
			}
			else
			{
				node.InnerXml = string.Empty;
			}
			
			if (String.IsNullOrEmpty(node.InnerText))
			{
				XHTMLSchema.Element e = _Editor.XMLValidator.GetSchemaElement(node.Name);
				// Only paragraph-type elements that the schema does not declare empty get this
				// treatment.
				if ((e != null) && (e.IsParagraphElement()) && (!e.IsEmpty()))
				{
					var document = element.document as IHTMLDocument2;
					var body = document.body as IHTMLBodyElement;
					var range = body.createTextRange();
					range.moveToElementText(element);
					// The browser's text range reports the element's HTML, which still holds the
					// &nbsp; entity that conversion turned into text and that later whitespace
					// handling dropped.
					if ((range.htmlText ?? string.Empty).ToLowerInvariant().Contains("&nbsp;"))
					{
						bool addSpaceSymbol = true;
						
						if (!string.IsNullOrEmpty(node.InnerXml))
						{
							// Descends through single-child chains, e.g. <b><i/></b> leads to the
							// i element. The non-breaking space is then added only to a leaf
							// inline element that is not an object or object-child tag.
							while (node != null && node.ChildNodes.Count == 1)
							{
								node = node.FirstChild;
							}

							addSpaceSymbol = (node != null && node.ChildNodes.Count == 0 && _Editor.IsInlineElement(node.Name) && !XmlNodeHelper.IsObjectTag(node.Name) && !XmlNodeHelper.IsObjectChildTag(node.Name));
						}

						if (addSpaceSymbol)
						{
							node.AppendChild(node.OwnerDocument.CreateTextNode(NBSP.ToString()));
						}
					}

					// Releases the three COM objects obtained in this block. The element passed in
					// is not released here.
					Common.ReleaseComObject(document);
					Common.ReleaseComObject(body);
					Common.ReleaseComObject(range);
					
				}
			}
		}

		/// <summary>
		/// Returns corrected markup and reports in isCorrected whether custom-tag conversion, the
		/// schema check, the converter or the space-to-NBSP step changed anything. useInnerHTML
		/// picks the first element's content instead of the whole wrapper's content. Empty input
		/// yields an empty string with isCorrected false.
		/// </summary>
		public string CorrectHTMLString(string html, bool useInnerHTML, out bool isCorrected)
		{
			isCorrected = false;

			if (string.IsNullOrEmpty(html))
			{
				return string.Empty;
			}
			
			// Builds the transitional schema only if none is cached; an already cached strict
			// schema stays in use.
			CheckCustomSchema(false);

			string str = _XhtmlConverterStrictUnwrap.Convert(html);

			bool textContainTags = Common.TextContainsTags(str);
			if (!textContainTags)
			{
				// Plain text without tags is returned as the converter produced it, skipping the
				// custom-tag and schema passes.
				return str;
			}
			str = _CustomTags.ConvertToXML(str, ref isCorrected);

			XmlNode cDiv = _Xhtml.CheckText(str, ref isCorrected, true);

			_CustomTags.ConvertToHTML(cDiv);
			Common.SetEmptyElements(cDiv);

			// HasSignificantChanges is state of the shared converter. It must be read before any
			// other Convert call on that converter overwrites it.
			isCorrected |= _XhtmlConverterStrictUnwrap.HasSignificantChanges;
			
			CorrectSignificantWhitsepaces(cDiv, ref isCorrected);

			XmlElement child = (useInnerHTML ? GetFirstElement(cDiv) : cDiv as XmlElement);
			if (child != null)
			{
				return child.InnerXml;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// The three schema queries below build the schema for the editor's XHTML type on first use
		/// and then read from the cached one.
		/// </summary>
		public XHTMLSchema.Element GetSchemaElement(string name)
		{
			CheckCustomSchema(IsStrictXhtmlType());
			return _Xhtml.GetElement(name);
		}

		public List<XHTMLSchema.Element> GetSchemaElements(ulong flags)
		{
			CheckCustomSchema(IsStrictXhtmlType());
			return _Xhtml.GetElements(flags);
		}

		public XHTMLSchema.StyleAttribute GetStyleAttribute(string name)
		{
			CheckCustomSchema(IsStrictXhtmlType());
			return _Xhtml.GetStyleAttribute(name);
		}

		public bool LoadXmlDocument(XmlDocument xmlDoc, string xml, bool autofix, bool useXhtmlDtd, ConvertExtraWhitespacesMode convertExtraWhitespacesMode)
		{
			return LoadXmlDocument(xmlDoc, xml, autofix, useXhtmlDtd, convertExtraWhitespacesMode, null, IsStrictXhtmlType());
		}

		public bool LoadXmlDocument(XmlDocument xmlDoc, string xml, bool autofix, bool useXhtmlDtd, ConvertExtraWhitespacesMode convertExtraWhitespacesMode, CustomValidateErrorDialog customDialog)
		{
			return LoadXmlDocument(xmlDoc, xml, autofix, useXhtmlDtd, convertExtraWhitespacesMode, customDialog, IsStrictXhtmlType());
		}

		/// <summary>
		/// Exposes the live list rather than a copy, so its contents change with the next
		/// validation that has checkContent set.
		/// </summary>
		public List<ValidateError> ValidateErrors
		{
			get
			{
				return _ValidateErrors;
			}
		}
		#endregion

		#region INTERNAL
		/// <summary>
		/// With autofix, the text is converted first and then validated. Without it, a failed
		/// validation asks the user through customDialog or a message box, and cancelling returns
		/// false. Proceeding converts and validates again. If all this fails, an error page listing
		/// the collected messages is loaded instead. Every path except cancellation returns true
		/// after ConvertText has post-processed the document.
		/// </summary>
		internal bool LoadXmlDocument(XmlDocument xmlDoc, string xml, bool autofix, bool useXhtmlDtd, ConvertExtraWhitespacesMode convertExtraWhitespacesMode, CustomValidateErrorDialog customDialog, bool strict)
		{
			// Must come first: ValidateXmlDocument may call _Xhtml.CheckNode when filling is set.
			CheckCustomSchema(strict);

			bool bRes = true;
			bool hasFix = false;

			if (autofix)
			{
				xml = useXhtmlDtd
					? _XhtmlConverterTransitional.Convert(xml, out bRes)
					: _XhtmlConverterTransitionalUnwrap.Convert(xml, out bRes);
			}

			if (bRes)
			{
				// checkContent is true here, so this pass resets and refills _ValidateErrors.
				bRes = ValidateXmlDocument(xmlDoc, xml, autofix, true, !useXhtmlDtd, strict);
			}
			
			if (!bRes && !autofix)
			{
				if (customDialog != null)
				{
					if (!customDialog.Invoke())
					{
						return false;
					}
				}
				else if ((_Editor == null)
					|| (_Editor.ShowMessageBox(GetValidationMessageForMessageBox(false), MessageBoxButtons.OKCancel) == DialogResult.Cancel))
				{
					return false;
				}

				try
				{
					string fixedXml = useXhtmlDtd
						? _XhtmlConverterTransitional.Convert(xml, out bRes)
						: _XhtmlConverterTransitionalUnwrap.Convert(xml, out bRes);

					if (bRes)
					{
						// An empty conversion result is replaced by a bare html element.
						// checkContent is false, so the errors from the first pass remain for the
						// error page.
						bRes = ValidateXmlDocument(xmlDoc, Common.IsEmptyXml(fixedXml) ? "<html></html>" : fixedXml, true, false, useXhtmlDtd, strict);
					}
					hasFix = true;
				}
				catch
				{
					// Any exception in the repair attempt counts as failure and leads to the error
					// page below.
					bRes = false;
				}
			}

			if (!bRes)
			{
				string sError = @"<html><body>{0}</body></html>";
				// Two-stage formatting. The first Format puts the chosen resource text into the
				// body, and the second fills any {0} in that text with the messages joined by <br
				// />. For empty input the body stays empty and no messages appear.
				sError = string.Format(sError, Common.IsEmptyXml(xml) ? "" : autofix ? StringResources.sErrorPageOnOpen : StringResources.sErrorPageOnDesign);
				string errorXml = string.Format(sError, GetValidationMessageForMessageBox(true));
				string errorNewXml = _XhtmlConverterTransitional.Convert(errorXml);

				// The result of loading the error page is not checked; bRes is forced true so the
				// page still goes through ConvertText.
				ValidateXmlDocument(xmlDoc, errorNewXml, true, false, false, strict);

				bRes = true;
			}

			if (bRes)
			{
				ConvertText(xmlDoc, convertExtraWhitespacesMode);

				if (hasFix && (_Editor != null))
				{
					// The document is marked dirty only when the repair pass ran, since that pass
					// changed the content.
					_Editor.SetDirty(true);
				}
			}

			return true;
		}

		/// <summary>
		/// Validates without repair. filling is false, so any validation event makes the result
		/// false. The caller receives a copy of the errors, which later validations leave
		/// unchanged.
		/// </summary>
		internal bool Validate(string xml, out List<ValidateError> errors)
		{
			errors = new List<ValidateError>();

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.PreserveWhitespace = true;
			xmlDoc.XmlResolver = null;

			// The strict flag mirrors IsStrictXhtmlType. Here it only influences
			// CorrectAttributes.
			bool res = ValidateXmlDocument(xmlDoc, xml, false, true, false, (_Editor != null) ? (_Editor.XhtmlType == XhtmlType.Strict) : true);

			errors = new List<ValidateError>(_ValidateErrors);

			return res;
		}

		/// <summary>
		/// Loads xml into a new document. If validation reports any error or warning, the same text
		/// is loaded again into the same document through LoadXmlDocument with autofix, the XHTML
		/// DTD and whitespace left as is. hasErrors reflects only the first validation.
		/// </summary>
		internal XmlDocument Fix(string xml, out bool hasErrors)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.PreserveWhitespace = true;
			xmlDoc.XmlResolver = null;

			ValidateXmlDocument(xmlDoc, xml, false, true, false, (_Editor != null) ? (_Editor.XhtmlType == XhtmlType.Strict) : true);

			hasErrors = (_ValidateErrors.Count > 0);

			if (hasErrors)
			{
				LoadXmlDocument(xmlDoc, xml, true, true, ConvertExtraWhitespacesMode.Allow);
			}
			return xmlDoc;
		}

		/// <summary>
		/// Children are handled before the node's own attributes. Only specified src and href
		/// attributes are touched. A relative path is first resolved against the old file's
		/// directory, e.g. "img/x.png" with C:\a\doc.htm becomes C:\a\img/x.png. Common.CorrectUri
		/// then rewrites it against the new file name.
		/// </summary>
		internal void ConvertPathsToRelative(XmlNode node, string oldFileName, string newFileName, ref bool hasChanges)
		{
			for (int ii = 0; ii < node.ChildNodes.Count; ii++)
			{
				ConvertPathsToRelative(node.ChildNodes[ii], oldFileName, newFileName, ref hasChanges);
			}
			if (node.Attributes != null)
			{
				foreach (XmlAttribute attr in node.Attributes)
				{
					if (attr.Specified)
					{
						if ((attr.Name == "src") || (attr.Name == "href"))
						{
							string uri = attr.Value;
							if (Common.IsRelativePath(uri) && !string.IsNullOrEmpty(oldFileName))
							{
								uri = Path.Combine(Path.GetDirectoryName(oldFileName), uri);
							}
							if (Common.CorrectUri(newFileName, ref uri))
							{
								// The comparison ignores case, so a result differing only in
								// letter case leaves the attribute and hasChanges as they were.
								if (string.Compare(attr.Value, uri, true) != 0)
								{
									hasChanges = true;
									attr.Value = uri;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Unknown and inline elements stop the recursion, so nothing below inline content is
		/// visited. A non-empty paragraph element with no children gets a non-breaking space. A
		/// paragraph whose single child is a whitespace node, or a one-character whitespace text
		/// other than NBSP, has that child replaced by NBSP. Example: &lt;p&gt; &lt;/p&gt; becomes
		/// &lt;p&gt;&amp;nbsp;&lt;/p&gt;.
		/// </summary>
		internal void ProcessEmptyParagraphTags(XmlNode node, ref bool hasChanges)
		{
			XHTMLSchema.Element schemaElement = GetSchemaElement(node.Name);
			if ((schemaElement == null) || schemaElement.IsInlineLevelElement())
			{
				return;
			}
			// Children are walked from last to first before the node itself is checked.
			for (int ii = node.ChildNodes.Count - 1; ii >= 0; ii--)
			{
				ProcessEmptyParagraphTags(node.ChildNodes[ii], ref hasChanges);
			}
			if ((schemaElement.IsParagraphElement()) && (!schemaElement.IsEmptyElement()))
			{
				if (node.ChildNodes.Count == 0)
				{
					hasChanges = true;
					node.AppendChild(node.OwnerDocument.CreateTextNode(NBSP.ToString()));
				}
				else if (node.ChildNodes.Count == 1)
				{
					XmlNode child = node.ChildNodes[0];
					bool useChild = (child.NodeType == XmlNodeType.Whitespace) || (child.NodeType == XmlNodeType.SignificantWhitespace);
					if (!useChild)
					{
						if (child.NodeType == XmlNodeType.Text)
						{
							string strChild = child.InnerXml ?? string.Empty;
							useChild = strChild.Length == 1 && char.IsWhiteSpace(strChild[0]) && strChild[0] != NBSP;
						}
					}
					if (useChild)
					{
						hasChanges = true;
						node.ReplaceChild(node.OwnerDocument.CreateTextNode(NBSP.ToString()), child);
					}
				}
			}
		}

		internal void CheckEmptyBody(XmlDocument doc)
		{
			// XPath 1.0 cannot match a default namespace without a prefix, so "xhtml" is bound to
			// the root element's namespace URI.
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
			XmlElement el = doc.DocumentElement;
			nsmgr.AddNamespace("xhtml", el.NamespaceURI);
			nsmgr.AddNamespace(Const.Namespaces.C1Prefix, Const.Namespaces.C1);

			XmlNode tmp = el.SelectSingleNode( "//xhtml:body", nsmgr );
			XmlElement bodyElement = (tmp as XmlElement);
			if (bodyElement == null)
			{
				return;
			}
			// Any child node counts, including whitespace, so only a body with no child nodes at
			// all receives <p>&nbsp;</p>.
			if (bodyElement.ChildNodes.Count == 0)
			{
				XmlElement p = doc.CreateElement("p", el.NamespaceURI);
				bodyElement.AppendChild(p);
				p.AppendChild(doc.CreateTextNode(NBSP.ToString()));
			}
		}

		/// <summary>
		/// Rewrites media paths in param elements named movie or src (case-insensitive), using
		/// their value attribute, and in embed elements, using their src attribute. Only direct
		/// children of the converted markup's root element are visited. It needs an editor for the
		/// project, media and document paths. It returns null when no attribute was rewritten,
		/// otherwise the whole corrected document markup.
		/// </summary>
		internal string CorrectObjectTag(string html)
		{
			bool isCorrected = false;

			string s = _XhtmlConverterStrictUnwrap.Convert(html);

			XmlDocument xDoc = new XmlDocument();
			xDoc.PreserveWhitespace = true;
			xDoc.XmlResolver = null;
			// LoadXml throws on markup the converter could not make well-formed; that exception
			// reaches the caller.
			xDoc.LoadXml(s);

			string newLocalMediaPath;

			foreach (XmlNode node in xDoc.DocumentElement)
			{
				XmlElement el = node as XmlElement;
				if (el == null)
				{
					continue;
				}

				string AttrForFixing = null;

				if (el.Name == "param")
				{
					string nameAttr = el.GetAttribute("name");
					if ((String.Compare(nameAttr, "movie", true) == 0)
						|| (String.Compare(nameAttr, "src", true) == 0))
					{
						AttrForFixing = "value";
					}
				}
				else if (el.Name == "embed")
				{
					AttrForFixing = "src";
				}

				if (AttrForFixing != null)
				{
					newLocalMediaPath = Common.GetLocalMediaPath( el.GetAttribute( AttrForFixing ), _Editor.ProjectPath, _Editor.MediaPath, _Editor.DocPath );
						
					if (newLocalMediaPath != null)
					{
						el.SetAttribute(AttrForFixing, newLocalMediaPath);
						isCorrected = true;
					}
				}
			}

			if (!isCorrected)
			{
				return null;
			}
			return xDoc.OuterXml;
		}

		internal XmlNode GetRealSibling(XmlNode node, bool forward)
		{
			return GetRealSibling(node, forward, true);
		}

		/// <summary>
		/// Moves past siblings that IsUnsignificantWhiteSpace accepts. When useAllElements is
		/// false, col and colgroup elements are skipped as well, via IsUnsignificantNode.
		/// </summary>
		internal XmlNode GetRealSibling(XmlNode node, bool forward, bool useAllElements)
		{
			if (node == null)
			{
				return null;
			}
			node = forward ? node.NextSibling : node.PreviousSibling;
			while ((node != null) && (useAllElements ? IsUnsignificantWhiteSpace(node) : IsUnsignificantNode(node)))
			{
				node = forward ? node.NextSibling : node.PreviousSibling;
			}
			return node;
		}

		internal bool IsUnsignificantNode(XmlNode node)
		{
			return ((node != null) && ((node.Name == "col") || (node.Name == "colgroup")))
				|| IsUnsignificantWhiteSpace(node);
		}

		/// <summary>
		/// Returns true only for a text-type node without real text that can be dropped without
		/// changing layout. Either its parent is unknown or cannot hold text, or it sits at the
		/// start or end of its block, after a &lt;br&gt;, or next to a block-level or unknown
		/// sibling. Example: the space in &lt;div&gt;&lt;p&gt;a&lt;/p&gt;
		/// &lt;p&gt;b&lt;/p&gt;&lt;/div&gt; is insignificant. The space in
		/// &lt;p&gt;&lt;b&gt;x&lt;/b&gt; &lt;i&gt;y&lt;/i&gt;&lt;/p&gt; is not. The node must have
		/// a parent.
		/// </summary>
		internal bool IsUnsignificantWhiteSpace(XmlNode node)
		{
			if ((node == null) || !XmlNodeHelper.IsTextNode(node) || Common.HasRealText(node.Value))
			{
				return false;
			}

			XHTMLSchema.Element parentElement = GetSchemaElement(node.ParentNode.Name);
			if (parentElement == null)
			{
				return true;
			}
			if (!parentElement.CanContainText())
			{
				return true;
			}

			if (parentElement.IsInlineLevelElement())
			{
				// Find the nearest block level parent.
				XmlNode blockParent = node;
				XHTMLSchema.Element blockElement = null;
				do
				{
					blockParent = blockParent.ParentNode;
					// Climbing stops at the first block-level ancestor, or when an ancestor is
					// unknown to the schema or missing.
					blockElement = (blockParent != null) ? GetSchemaElement(blockParent.Name) : null;
				}
				while ((blockElement != null) && !blockElement.IsBlockLevelElement());

				if (blockElement != null)
				{
					XmlNode previousNode = node;
					do
					{
						previousNode = XmlNodeHelper.GetPreviousXmlNode(previousNode, blockParent, false);
					}
					while ((previousNode != null)
						&& ((previousNode.NodeType == XmlNodeType.Whitespace) || (previousNode.NodeType == XmlNodeType.SignificantWhitespace) || (previousNode.NodeType == XmlNodeType.Comment)));
					// Nothing before the node inside that block, other than whitespace or
					// comments, makes it leading whitespace.
					if ((previousNode == null) || (previousNode == blockParent))
					{
						return true;
					}

					XmlNode nextNode = node;
					do
					{
						nextNode = XmlNodeHelper.GetNextXmlNode(nextNode, blockParent, false);
					}
					while ((nextNode != null)
						&& ((nextNode.NodeType == XmlNodeType.Whitespace) || (nextNode.NodeType == XmlNodeType.SignificantWhitespace) || (nextNode.NodeType == XmlNodeType.Comment)));
					if ((nextNode == null) || (nextNode == blockParent))
					{
						return true;
					}
				}
				// Also reached when no block-level ancestor was found, in which case inline
				// whitespace is kept.
				return false;
			}

			XmlNode previousSibling = node.PreviousSibling;
			while ((previousSibling != null)
				&& ((previousSibling.NodeType == XmlNodeType.Whitespace) || (previousSibling.NodeType == XmlNodeType.SignificantWhitespace) || (previousSibling.NodeType == XmlNodeType.Comment)))
			{
				previousSibling = previousSibling.PreviousSibling;
			}
			XmlNode nextSibling = node.NextSibling;
			while ((nextSibling != null)
				&& ((nextSibling.NodeType == XmlNodeType.Whitespace) || (nextSibling.NodeType == XmlNodeType.SignificantWhitespace) || (nextSibling.NodeType == XmlNodeType.Comment)))
			{
				nextSibling = nextSibling.NextSibling;
			}

			if ((previousSibling != null) && (previousSibling.Name == "br"))
			{
				return true;
			}

			XHTMLSchema.Element previousElement = (previousSibling != null) ? GetSchemaElement(previousSibling.Name) : null;
			XHTMLSchema.Element nextElement = (nextSibling != null) ? GetSchemaElement(nextSibling.Name) : null;

			// Whitespace next to a missing or block-level neighbour only separates blocks and is
			// treated as removable.
			return (previousElement == null) || previousElement.IsBlockLevelElement()
				|| (nextElement == null) || nextElement.IsBlockLevelElement();
		}

		/// <summary>
		/// Tags unknown to the schema never match, even for Any. The flags are checked in order,
		/// and Paragraph also accepts block containers, lists and tables. Example: "ul" with
		/// Character|Paragraph is not inline, so it reaches the Paragraph check and matches as a
		/// list.
		/// </summary>
		internal bool IsTagOfStyleType(string name, C1StyleType styleType)
		{
			XHTMLSchema.Element element = GetSchemaElement(name);
			if (element == null)
			{
				return false;
			}
			if (styleType == C1StyleType.Any)
			{
				return true;
			}
			if (((styleType & C1StyleType.Character) != 0) && element.IsInlineLevelElement())
			{
				return true;
			}
			if (((styleType & C1StyleType.List) != 0) && element.IsListElement())
			{
				return true;
			}
			if (((styleType & C1StyleType.Table) != 0) && element.IsTableElement())
			{
				return true;
			}
			if ((styleType & C1StyleType.Paragraph) != 0)
			{
				return element.IsParagraphElement()
					|| element.IsBlockContainerElement()
					|| element.IsListElement()
					|| element.IsTableElement();
			}
			return false;
		}

		#endregion

		#region PRIVATE

		/// <summary>
		/// Turns a paragraph whose only child is a single-space text node into one holding NBSP. It
		/// stops descending into that paragraph after the replacement.
		/// </summary>
		private void CorrectSignificantWhitsepaces(XmlNode node, ref bool corrected)
		{
			XHTMLSchema.Element schema = GetSchemaElement(node.Name);
			if ((schema != null) && schema.IsParagraphElement())
			{
				if ((node.ChildNodes.Count == 1) && (node.FirstChild != null) && XmlNodeHelper.IsTextNode(node.FirstChild) && (node.FirstChild.Value == " "))
				{
					node.ReplaceChild(node.OwnerDocument.CreateTextNode(NBSP.ToString()), node.FirstChild);
					corrected = true;
					return;
				}
			}

			foreach (XmlNode item in node)
			{
				CorrectSignificantWhitsepaces(item, ref corrected);
			}
		}

		/// <summary>
		/// Handles one element at a time and then recurses. First the element's own text children
		/// are normalised, without recursion. Then Flash object params are cleaned up and src and
		/// href are corrected against url.
		/// </summary>
		private void ConvertText(XmlNode node, ConvertExtraWhitespacesMode convertExtraWhitespacesMode, string url)
		{
			ConvertText(node, convertExtraWhitespacesMode, false);
			RemoveUnsignificantWhiteSpace(node);
			CorrectURLs(node, url);
			foreach (XmlNode item in node)
			{
				ConvertText(item, convertExtraWhitespacesMode, url);
			}
		}

		private void ConvertText(XmlNode node, ConvertExtraWhitespacesMode convertExtraWhitespacesMode)
		{
			ConvertText(node, convertExtraWhitespacesMode, true);
		}

		/// <summary>
		/// Order matters here. First the charset meta is fixed, and whitespace is normalised unless
		/// mode is Allow. Then up to ten rounds of empty-paragraph filling run, each followed by a
		/// schema re-check, and they stop at the first round that changes nothing. Finally an empty
		/// body is filled and script types and duplicate anchor names are corrected.
		/// </summary>
		private void ConvertText(XmlDocument document, ConvertExtraWhitespacesMode convertExtraWhitespacesMode)
		{
			Encoding encoding = null;
			// Conversion to UTF-8 is forced when there is no editor; otherwise the editor's
			// ConvertToUTF8 setting decides.
			CorrectCharset(document, (_Editor == null) || _Editor.ConvertToUTF8, out encoding);

			if (convertExtraWhitespacesMode != ConvertExtraWhitespacesMode.Allow)
			{
				ConvertText(document.DocumentElement, convertExtraWhitespacesMode);
			}

			bool hasChanges = false;
			for (int ii = 0; ii < 10; ii++)
			{
				bool paragraphsChanged = false;
				ProcessEmptyParagraphTags(document.DocumentElement, ref paragraphsChanged);
				if (!paragraphsChanged)
				{
					break;
				}
				hasChanges = true;
				_Xhtml.CheckNode(document.DocumentElement);
			}

			CheckEmptyBody(document);
			CorrectJavaScriptType(document.DocumentElement, ref hasChanges);
			CorrectAnchorNames(document);
		}

		/// <summary>
		/// script, style and pre keep their text exactly as written. Text is rewritten only in
		/// elements the schema lets hold text, while insignificant whitespace is removed from any
		/// element. In Remove mode, "a   b" becomes "a b". In ToNBSP mode, every space of a run
		/// except the last becomes NBSP.
		/// </summary>
		private void ConvertText(XmlNode node, ConvertExtraWhitespacesMode convertExtraWhitespacesMode, bool processChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element)
			{
				return;
			}

			if (node.Name == "script" || node.Name == "style" || node.Name == "pre")
			{
				return;
			}

			XHTMLSchema.Element element = _Xhtml.GetElement(node.Name);
			bool handleWhitespaces = (element != null) && (element.CanContainText());

			List<XmlNode> unsignificantWhitespacesSiblings = new List<XmlNode>();
			Hashtable whitespacesNodes = new Hashtable();

			int changesCount;
			int length;
			bool hasNbsps;
			int index2;

			foreach (XmlNode child in node)
			{
				if ((child.NodeType == XmlNodeType.Text) || (child.NodeType == XmlNodeType.Whitespace) || (child.NodeType == XmlNodeType.SignificantWhitespace))
				{
					if (IsUnsignificantWhiteSpace(child))
					{
						unsignificantWhitespacesSiblings.Add(child);
					}
					else
					{
						if (!handleWhitespaces)
						{
							continue;
						}

						string text = child.Value;
						StringBuilder stringBuilder = new StringBuilder(text);
						// Line breaks and tabs count as a change even when no double spaces
						// follow.
						bool hadChanges = text.IndexOfAny(EOL) >= 0;
						if (hadChanges)
						{
							stringBuilder.Replace("\r\n", " ");
							stringBuilder.Replace("\n\r", " ");
							stringBuilder.Replace("\n", " ");
							stringBuilder.Replace("\r", " ");
							stringBuilder.Replace("\t", " ");
							text = stringBuilder.ToString();
						}

						int index = 0;
						changesCount = 0;

						length = text.Length;
						hasNbsps = false;

						while (index < length)
						{
							index = text.IndexOf("  ", index);
							if (index < 0)
							{
								break;
							}

							if (!hadChanges)
							{
								hadChanges = true;
							}

							index2 = index + 1;
							while (index2 < length && text[index2] == ' ')
							{
								if (convertExtraWhitespacesMode == ConvertExtraWhitespacesMode.Remove)
								{
									// changesCount shifts the index into the builder, which has
									// already lost that many characters. For "a   b", the
									// positions 2 and then 3 - 1 = 2 are removed, leaving "a b".
									stringBuilder.Remove(index2 - changesCount, 1);
									changesCount++;

								}
								else if (convertExtraWhitespacesMode == ConvertExtraWhitespacesMode.ToNBSP)
								{
									// Writes NBSP one position behind index2, so for three spaces
									// the first two become NBSP and the last remains a plain
									// space.
									stringBuilder[index2 - 1] = NBSP;
									hasNbsps = true;
								}
								index2++;
							}
							index = index2;
						}
						hadChanges |= UpDateTextForFistWhitespace(child, stringBuilder);
						if (hadChanges)
						{
							// Text emptied by the leading-space rule is removed like insignificant
							// whitespace.
							if (stringBuilder.Length == 0)
							{
								unsignificantWhitespacesSiblings.Add(child);
							}
							else
							{
								// An XmlWhitespace node accepts only XML whitespace characters, so
								// a value that now holds NBSP is replaced by a new text node after
								// the loop.
								if ((hasNbsps) && ((child.NodeType == XmlNodeType.Whitespace) || (child.NodeType == XmlNodeType.SignificantWhitespace)))
								{
									whitespacesNodes[child] = stringBuilder.ToString();
									continue;
								}
								child.Value = stringBuilder.ToString();
							}
						}
					}
				}
				else if (processChildNodes)
				{
					ConvertText(child, convertExtraWhitespacesMode);
				}
			}
			// Removals and replacements wait until the loop ends, so the child list is not altered
			// while it is being enumerated.
			foreach (XmlNode child in unsignificantWhitespacesSiblings)
			{
				XmlNodeHelper.RemoveNode(child);
			}
			XmlNode newChild;
			foreach (XmlNode child in whitespacesNodes.Keys)
			{
				newChild = child.OwnerDocument.CreateTextNode(whitespacesNodes[child] as string);
				XmlNodeHelper.ReplaceNode(child, newChild, false);
			}
		}

		/// <summary>
		/// Drops one leading space when the text is the first child of a block-level element or
		/// directly follows a &lt;br&gt;, and reports whether it did. Example: &lt;p&gt;
		/// Hello&lt;/p&gt; becomes &lt;p&gt;Hello&lt;/p&gt;.
		/// </summary>
		private bool UpDateTextForFistWhitespace(XmlNode node, StringBuilder textValue)
		{
			if ((textValue.Length == 0) || (textValue[0] != ' '))
			{
				return false;
			}
			bool res = false;
			XmlNode previousSibling = node.PreviousSibling;
			if (previousSibling == null)
			{
				XmlNode parent = node.ParentNode;
				XHTMLSchema.Element element = parent != null ? GetSchemaElement(parent.Name) : null;
				if ((element != null) && element.IsBlockLevelElement())
				{
					res = true;
				}
			}
			else
			{
				if (previousSibling.Name == "br")
				{
					res = true;
				}
			}
			if (res)
			{
				textValue.Remove(0, 1);
			}
			return res;
		}

		/// <summary>
		/// Acts only on object elements whose classid equals Const.CLSID.FlashPlayer, ignoring
		/// case; no whitespace is touched here. Params named movie, play or loop are kept with
		/// their names lowercased. play and loop values of -1 and 0 become true and false. All
		/// other params are removed.
		/// </summary>
		private void RemoveUnsignificantWhiteSpace(XmlNode node)
		{
			XmlElement element = node as XmlElement;

			// Check for Flash.
			if (element == null || element.Name != "object")
			{
				return;
			}

			string classID = element.GetAttribute( "classid" ) ?? "";
			if ( String.Compare( classID, Const.CLSID.FlashPlayer, true ) != 0 )
			{
				return;
			}

			List<XmlNode> nodesToRemove = new List<XmlNode>();
			foreach (XmlNode child in node)
			{
				if ((child.NodeType == XmlNodeType.Element) && (child.Name == "param"))
				{
					XmlElement childElement = child as XmlElement;
					if (childElement != null)
					{
						string paramName = childElement.GetAttribute("name") ?? "";
						bool allowed = false;
						foreach (var attrname in allowedObjectSubTags)
						{
							if (String.Compare(attrname, paramName, true) == 0)
							{
								if (attrname != paramName)
								{
									childElement.SetAttribute("name", attrname);
								}

								if ((attrname == "play") || (attrname == "loop"))
								{
									string paramValue = childElement.GetAttribute("value") ?? "";
									string newParamValue = "";
									if (paramValue == "-1")
									{
										newParamValue = "true";
									}
									else if (paramValue == "0")
									{
										newParamValue = "false";
									}
									if (newParamValue != "")
									{
										childElement.SetAttribute("value", newParamValue);
									}
								}
								
								allowed = true;

								break;
							}
						}
						if (!allowed)
						{
							nodesToRemove.Add(child);
						}
					}
				}
			}

			foreach (XmlNode child in nodesToRemove)
			{
				XmlNodeHelper.RemoveNode(child);
			}
		}

		/// <summary>
		/// Every src and href attribute the document specifies is passed to Common.CorrectUri with
		/// url. This is skipped only when an editor exists whose FileName is empty.
		/// </summary>
		private void CorrectURLs(XmlNode node, string url)
		{
			if (node.NodeType != XmlNodeType.Element)
			{
				return;
			}
			foreach (XmlAttribute attr in node.Attributes)
			{
				bool noPath = (_Editor != null) && (string.IsNullOrEmpty(_Editor.FileName));
				if (!noPath && attr.Specified)
				{
					if ((attr.Name == "src") || (attr.Name == "href"))
					{
						string uri = attr.Value;
						if (Common.CorrectUri(url, ref uri))
						{
							attr.Value = uri;
						}
					}
				}
			}
		}

		/// <summary>
		/// Ensures a Content-Type meta exists and reports whether the document changed. encoding
		/// defaults to UTF-8 and is read from a Content-Type meta that is left unchanged. If the
		/// document already has http-equiv metas of other kinds only, no Content-Type meta is
		/// added. The comparison with "charset=utf-8" is made on the lowercased content.
		/// </summary>
		internal bool CorrectCharset(XmlDocument xmlDoc, bool convertToUTF8, out Encoding encoding)
		{
			const string enc = "utf-8";
			const string chrst = "charset=" + enc;

			bool hasChanges = false;
			encoding = Encoding.UTF8;

			XmlElement docElement = xmlDoc.DocumentElement;

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
			nsmgr.AddNamespace("xhtml", docElement.NamespaceURI);
			nsmgr.AddNamespace(Const.Namespaces.C1Prefix, Const.Namespaces.C1);


			// It is assumed that some document exists: we've checked it before charset checking!

			XmlNode tmp = docElement.SelectSingleNode("//xhtml:head", nsmgr);
			XmlElement headElement = (tmp as XmlElement);

			// A path starting with // searches the whole document, not just the head, even though
			// the query is made from the head element.
			XmlNodeList metaNodes = headElement.SelectNodes("//xhtml:meta[@http-equiv]", nsmgr);
			if (metaNodes.Count == 0)
			{
				XmlElement charset = xmlDoc.CreateElement("meta", docElement.NamespaceURI);
				charset.SetAttribute("http-equiv", "Content-Type");
				charset.SetAttribute("content", "text/html; charset=utf-8");
				headElement.AppendChild(charset);
				hasChanges = true;
			}
			else
			{
				foreach (XmlElement metaincludedTag in metaNodes)
				{
					string name = metaincludedTag.GetAttribute("http-equiv").ToLowerInvariant();
					if (name == "content-type")
					{
						string value = metaincludedTag.GetAttribute("content").ToLowerInvariant();
						if (convertToUTF8 && !value.Contains(chrst))
						{
							metaincludedTag.SetAttribute("content", "text/html; charset=utf-8");
							hasChanges = true;
						}
						else
						{
							encoding = XHTMLUtils.GetEncodingFromText(metaincludedTag.OuterXml);
						}
					}
				}
			}

			return hasChanges;
		}

		/// <summary>
		/// Script elements anywhere in the document whose trimmed type is exactly "text/css",
		/// compared case-sensitively, get the type "text/javascript".
		/// </summary>
		private void CorrectJavaScriptType(XmlNode node, ref bool hasChanges)
		{
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(node.OwnerDocument.NameTable);
			nsmgr.AddNamespace("xhtml", node.NamespaceURI);
			XmlElement headElement = node.SelectSingleNode("//xhtml:head", nsmgr) as XmlElement;
			if (headElement == null)
			{
				return;
			}

			XmlNodeList scriptNodes = headElement.SelectNodes("//xhtml:script[@type]", nsmgr);
			foreach (XmlNode item in scriptNodes)
			{
				XmlElement element = item as XmlElement;
				if ((element != null) && element.HasAttribute("type"))
				{
					string type = element.GetAttribute("type");
					if (String.Compare(type.Trim(), "text/css") == 0)
					{
						element.SetAttribute("type", "text/javascript");
						hasChanges = true;
					}
				}
			}
		}

		/// <summary>
		/// Names are compared in lower case, and a repeated name gets "2" appended until it is
		/// unique. Only renamed anchors are written back, so the first anchor keeps its original
		/// case. Example: "Top", "top" and "TOP" become "Top", "top2" and "top22".
		/// </summary>
		private void CorrectAnchorNames(XmlDocument document)
		{
			XmlElement documentElement = document.DocumentElement;
			if (documentElement == null)
			{
				return;
			}
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
			nsmgr.AddNamespace("xhtml", documentElement.NamespaceURI);

			List<string> names = new List<string>();
			XmlNodeList anchors = documentElement.SelectNodes("//xhtml:a[@name]", nsmgr);
			foreach (XmlNode node in anchors)
			{
				XmlElement anchor = node as XmlElement;
				if (anchor == null)
				{
					continue;
				}
				string name = (anchor.GetAttribute("name") ?? string.Empty).ToLowerInvariant();
				if (string.IsNullOrEmpty(name))
				{
					continue;
				}
				if (names.Contains(name))
				{
					while (names.Contains(name))
					{
						name += "2";
					}
					anchor.SetAttribute("name", name);
				}
				names.Add(name);
			}
		}

		/// <summary>
		/// Outside strict mode, an anchor whose rel starts with the custom prefix and has no target
		/// loses the first two characters of rel. If the rest is one of the four frame names, it
		/// becomes the target, e.g. rel="c1_blank" becomes target="_blank". With
		/// correctHTMLAttributes set, the align of a block element the schema gives no align is
		/// copied to the nearest td or th that has none. The element keeps its own align.
		/// </summary>
		internal void CorrectAttributes(XmlDocument document, bool correctHTMLAttributes, bool strict)
		{
			XmlElement documentElement = document.DocumentElement;
			if (documentElement == null)
			{
				return;
			}
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
			nsmgr.AddNamespace("xhtml", documentElement.NamespaceURI);

			if (!strict)
			{
				// REL --> TARGET
				XmlNodeList nodes = documentElement.SelectNodes("//xhtml:a[@rel]", nsmgr);
				foreach (XmlNode node in nodes)
				{
					XmlElement element = node as XmlElement;
					if (element != null)
					{
						string rel = element.GetAttribute("rel");
						string target = element.GetAttribute("target");
						if (!string.IsNullOrEmpty(rel) && string.IsNullOrEmpty(target) && rel.StartsWith(CustomTagPrefix))
						{
							string newTarget = rel.Remove(0, 2);
							if (String.Compare(newTarget, "_self") == 0
								|| String.Compare(newTarget, "_top") == 0
								|| String.Compare(newTarget, "_blank") == 0
								|| String.Compare(newTarget, "_parent") == 0)
							{
								element.RemoveAttribute("rel");
								element.SetAttribute("target", newTarget);
							}
						}
					}
				}
			}
			if (correctHTMLAttributes)
			{
				XmlNodeList nodes = documentElement.SelectNodes( "//xhtml:*[@align]", nsmgr );
				foreach (XmlNode node in nodes)
				{
					XmlElement element = node as XmlElement;
					if (element != null)
					{
						XHTMLSchema.Element elementDefinition = GetSchemaElement(element.Name);
						if ((elementDefinition != null)
							&& elementDefinition.IsBlockLevelElement()
							&& !elementDefinition.Attributes.ContainsKey("align"))
						{
							string align = element.GetAttribute("align");
							if (!String.IsNullOrEmpty(align))
							{
								XmlElement parent = 
									XmlNodeHelper.GetParentWithName(element, TableCellTags)
									as XmlElement;
								if ((parent != null) && !parent.HasAttribute("align"))
								{
									parent.SetAttribute("align", align);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each message is followed by a separator, including the last one. The message box version
		/// is wrapped in the sErrorValidatingDocument resource text.
		/// </summary>
		private string GetValidationMessageForMessageBox(bool forBrowser)
		{
			StringBuilder sb = new StringBuilder();
			foreach (ValidateError item in _ValidateErrors)
			{
				sb.Append(item.Message);
				sb.Append(forBrowser ? "<br />" : "\n");
			}
			return forBrowser ? sb.ToString() : String.Format( StringResources.sErrorValidatingDocument, sb.ToString() );
		}

		/// <summary>
		/// Text, whitespace and comment children are skipped. null means the node has no element
		/// child.
		/// </summary>
		private XmlElement GetFirstElement(XmlNode parentNode)
		{
			foreach (XmlNode child in parentNode)
			{
				if (child is XmlElement)
				{
					return child as XmlElement;
				}
			}
			return null;
		}

		/// <summary>
		/// filling accepts a document with validation events once _Xhtml.CheckNode has repaired it.
		/// checkContent decides whether _ValidateErrors is reset and refilled. customDTD and strict
		/// are passed to CorrectAttributes. The result is true when the load succeeded and either
		/// no event was reported or filling was set. A load exception gives false.
		/// </summary>
		private bool ValidateXmlDocument(XmlDocument xmlDoc, string xml, bool filling, bool checkContent, bool customDTD, bool strict)
		{
			if (checkContent)
			{
				_ValidateErrors.Clear();
			}
			_ValidateErrorsTemp.Clear();

			// Points the document type declaration at _CustomDTDFileName, the value derived from
			// the temp DTD path.
			xml = Common.ReplaceDocType(xml, _CustomDTDFileName);

			StringReader sr = new StringReader(xml);
			XmlReaderSettings settings = new XmlReaderSettings();

			settings.ValidationType = ValidationType.DTD;
			// DTD processing must be allowed, or the reader would refuse the document type
			// declaration instead of validating against it.
			settings.ProhibitDtd = false;
			// With a handler attached, validation problems are reported here instead of thrown, so
			// loading continues and only well-formedness errors raise exceptions.
			settings.ValidationEventHandler += delegate(object sender, System.Xml.Schema.ValidationEventArgs e)
			{
				AddValidateError(e.Severity == XmlSeverityType.Warning ? ValidateErrorType.Warning : ValidateErrorType.Error, e.Exception.Message, e.Exception.LineNumber, e.Exception.LinePosition);
			};
			settings.IgnoreWhitespace = false;

			XmlReader reader = XmlReader.Create(sr, settings);

			bool res = false;

			try
			{
				xmlDoc.Load(reader);
				CorrectAttributes(xmlDoc, customDTD, strict);

				// -- Correct invalid table structure.
				TableRequiredTagsFixer tableFixer = new TableRequiredTagsFixer(xmlDoc);
				// Table and comment fixes run on every loaded document, whether or not validation
				// reported anything.
				tableFixer.Execute();

				// -- Correct invalid structure of comments or not paired tags.
				CommentTagsFixer commentsFixer = new CommentTagsFixer(xmlDoc, this);
				commentsFixer.Execute(true);

				if (_ValidateErrorsTemp.Count > 0)
				{
					if (filling)
					{
						// Requires the schema to be built already. Callers that pass filling set
						// call CheckCustomSchema first.
						_Xhtml.CheckNode(xmlDoc.DocumentElement);
						res = true;
					}
				}
				else
				{
					res = true;
				}
			}
			catch (Exception ex)
			{
				if (checkContent)
				{
					// Only a load exception produces a Fatal entry. Its position is taken from
					// XmlException and is 0 for other exception types.
					_ValidateErrors.Add(
						new ValidateError(
						ValidateErrorType.Fatal
						, ex.Message
						, (ex is XmlException) ? (ex as XmlException).LineNumber : 0
						, (ex is XmlException) ? (ex as XmlException).LinePosition : 0
						, _CustomDTDFileName.Length));
				}
			}

			if (checkContent)
			{
				// Validation events go in front of any fatal entry. When checkContent is false
				// they are dropped, and the earlier list stays as it was.
				_ValidateErrors.InsertRange(0, _ValidateErrorsTemp);
			}
			return res;
		}

		private void CheckCustomSchema()
		{
			CheckCustomSchema(IsStrictXhtmlType());
		}

		// For correctness of content.
		private void CheckCustomSchema( bool strict )
		{
			if ( _Xhtml == null )
			{
				_Xhtml = new XHTMLSchema( this, _Editor, _CustomTags, strict );
				PrepareDTDCustom( strict );
			}
		}

		// Customizes document structure (DTD).
		private void PrepareDTDCustom( bool strict )
		{
			string dtd = strict ? C1.Win.NormeRel.Resources.Resources.c1_xhtml_strict : C1.Win.NormeRel.Resources.Resources.c1_xhtml_transitional;
			if ( _CustomTags.HasTags() )
			{
				int pos0 = dtd.IndexOf( "<!--CUSTOMINLINEBEGIN-->" );
				int pos1 = dtd.IndexOf( "<!--CUSTOMINLINEEND-->" );
				dtd = dtd.Substring( 0, pos0 ) + _CustomTags.DTDEntityInlineTags + dtd.Substring( pos1 );

				int pos2 = dtd.IndexOf( "<!--CUSTOMBLOCKBEGIN-->" );
				int pos3 = dtd.IndexOf( "<!--CUSTOMBLOCKEND-->" );
				dtd = dtd.Substring( 0, pos2 ) + _CustomTags.DTDEntityBlockTags + dtd.Substring( pos3 );

				int pos4 = dtd.IndexOf( "<!--CUSTOMCONTAINERBEGIN-->" );
				int pos5 = dtd.IndexOf( "<!--CUSTOMCONTAINEREND-->" );
				dtd = dtd.Substring( 0, pos4 ) + _CustomTags.DTDEntityContainerTags + dtd.Substring( pos5 );

				int pos6 = dtd.IndexOf( "<!--CUSTOMTAGS-->" );
				dtd = dtd.Substring( 0, pos6 ) + _CustomTags.DTDTagsDefinition + dtd.Substring( pos6 );
			}
			if ( _CustomTags.HasAttributes() )
			{
				int pos0 = dtd.IndexOf( "<!--CUSTOMATTRIBUTESBEGIN-->" );
				int pos1 = dtd.IndexOf( "<!--CUSTOMATTRIBUTESEND-->" );
				dtd = dtd.Substring( 0, pos0 ) + _CustomTags.DTDAttributesDefinition + dtd.Substring( pos1 );
			}

			// Overwrites the whole temp file instead of appending to it.
			using( StreamWriter file = new StreamWriter( _DTDFileName, false ) )
			{
				file.Write( dtd );
			}
		}

		/// <summary>
		/// Without custom tags or attributes, the XSD resource is returned unchanged. Otherwise it
		/// is parsed, custom attributes are added to the customattrs group, custom elements are
		/// declared, and the result is serialised.
		/// </summary>
		internal string GetXs( bool strict )
		{
			string xsd = strict ? C1.Win.NormeRel.Resources.Resources.c1_xhtml_strict_xsd : C1.Win.NormeRel.Resources.Resources.c1_xhtml_transitional_xsd;

			if ( !_CustomTags.HasTags() && !_CustomTags.HasAttributes() )
			{
				return xsd;
			}

			XmlDocument xDoc = new XmlDocument();
			xDoc.LoadXml( xsd );

			XmlNamespaceManager nsmgr = new XmlNamespaceManager( xDoc.NameTable );
			nsmgr.AddNamespace( "xs", CustomTagSchemaNamespace );

			if ( _CustomTags.HasAttributes() )
			{
				AppendCustomAttributes( xDoc, nsmgr );
			}
			if ( _CustomTags.HasTags() )
			{
				AppendCustomTags( xDoc, nsmgr );
			}

			return xDoc.OuterXml;
		}

		/// <summary>
		/// Each custom attribute is added with an empty value list, so it is declared with the
		/// "Text" type.
		/// </summary>
		private void AppendCustomAttributes( XmlDocument doc, XmlNamespaceManager nsMgr )
		{
			XmlNode attrGroup = doc.SelectSingleNode( "//xs:attributeGroup[@name='customattrs']", nsMgr );
			foreach( string s in _CustomTags.Attributes )
			{
				AppendCustomAttribute( doc, attrGroup, s, new List<string>() );
			}
		}

		/// <summary>
		/// Each element is declared at the schema root and referenced from the choice of its group.
		/// Inline and block elements extend "Inline"; container elements extend "Flow".
		/// </summary>
		private void AppendCustomTags( XmlDocument doc, XmlNamespaceManager nsMgr )
		{
			XmlNode inlineGroup = doc.SelectSingleNode( "//xs:group[@name='custominline']/xs:choice", nsMgr );
			XmlNode blockGroup = doc.SelectSingleNode( "//xs:group[@name='customblock']/xs:choice", nsMgr );
			XmlNode containerGroup = doc.SelectSingleNode( "//xs:group[@name='customcontainer']/xs:choice", nsMgr );
			foreach( CustomTagSupport.CustomElement element in _CustomTags.Elements )
			{
				switch( element.Type )
				{
					case CustomTagSupport.ElementType.Inline:	AppendCustomElement( doc, inlineGroup, element, "Inline" );
						break;
					case CustomTagSupport.ElementType.Block:	AppendCustomElement( doc, blockGroup, element, "Inline" );
						break;
					case CustomTagSupport.ElementType.Container:AppendCustomElement( doc, containerGroup, element, "Flow" );
						break;
				}
			}
		}

		/// <summary>
		/// Produces xs:element &gt; xs:complexType mixed &gt; xs:complexContent &gt; xs:extension,
		/// with the shared "attrs" group plus the element's own attributes. Each entry in
		/// element.Attributes must hold a List&lt;string&gt; of allowed values.
		/// </summary>
		private void AppendCustomElement( XmlDocument doc, XmlNode group, CustomTagSupport.CustomElement element, string baseType )
		{
			XmlElement newElement = (XmlElement)doc.DocumentElement.AppendChild( doc.CreateElement( "xs:element", CustomTagSchemaNamespace ) );
			newElement.SetAttribute( "name", element.Name );
			newElement = (XmlElement)newElement.AppendChild( doc.CreateElement( "xs:complexType", CustomTagSchemaNamespace ) );
			newElement.SetAttribute( "mixed", "true" );
			newElement = (XmlElement)newElement.AppendChild( doc.CreateElement( "xs:complexContent", CustomTagSchemaNamespace ) );
			XmlElement extension = (XmlElement)newElement.AppendChild( doc.CreateElement( "xs:extension", CustomTagSchemaNamespace ) );
			extension.SetAttribute( "base", baseType );
			XmlElement attrif = (XmlElement)extension.AppendChild( doc.CreateElement( "xs:attributeGroup", CustomTagSchemaNamespace ) );
			attrif.SetAttribute( "ref", "attrs" );
			foreach( string s in element.Attributes.Keys )
			{
				AppendCustomAttribute( doc, extension, s, (List<string>)element.Attributes[s] );
			}
			newElement = (XmlElement)group.AppendChild( doc.CreateElement( "xs:element", CustomTagSchemaNamespace ) );
			newElement.SetAttribute( "ref", element.Name );
		}

		/// <summary>
		/// An empty value list gives an attribute typed "Text". Otherwise an xs:token restriction
		/// lists the values, e.g. ["left","right"] gives two xs:enumeration children.
		/// </summary>
		private void AppendCustomAttribute( XmlDocument doc, XmlNode parent, string name, List<string> values )
		{
			XmlElement attr = (XmlElement)parent.AppendChild( doc.CreateElement( "xs:attribute", CustomTagSchemaNamespace ) );
			attr.SetAttribute( "name", name );
			if( values.Count == 0 )
			{
				attr.SetAttribute( "type", "Text" );
				return;
			}
			else
			{
				attr = (XmlElement)attr.AppendChild( doc.CreateElement( "xs:simpleType", CustomTagSchemaNamespace ) );
				XmlElement restr = (XmlElement)attr.AppendChild( doc.CreateElement( "xs:restriction", CustomTagSchemaNamespace ) );
				restr.SetAttribute( "base", "xs:token" );
				foreach( string v in values )
				{
					attr = (XmlElement)restr.AppendChild( doc.CreateElement( "xs:enumeration", CustomTagSchemaNamespace ) );
					attr.SetAttribute( "value", v );
				}
			}
		}

        private bool IsStrictXhtmlType()
		{
			// Without an editor, strict XHTML is assumed.
			return ( _Editor != null ) ? ( _Editor.XhtmlType == XhtmlType.Strict ) : true;
		}

		private void AddValidateError(ValidateErrorType errorType, string message, int line, int pos)
		{
			// Events go only to the temporary list; ValidateXmlDocument decides afterwards whether
			// they reach _ValidateErrors.
			_ValidateErrorsTemp.Add(new ValidateError(errorType, message, line, pos, _CustomDTDFileName.Length));
		}

		#region Table Required Tags Fixing

		/// <summary>
		/// Repairs every table in the document in four steps: colgroup spans, col count, tbody,
		/// then cell content. FixColGroups runs first and turns colgroup spans into explicit col
		/// elements, which FixColsStructure then counts. Nested tables are found by the // query
		/// and handled one by one.
		/// </summary>
		internal class TableRequiredTagsFixer
		{
			#region Consts

			// Xpathes
			private const string TableXPath				= "//xhtml:table";
			private const string TableBodyXPath			= "xhtml:tbody";
			/// <summary>
			/// The union covers rows inside a section element and rows placed directly in the
			/// table. Deeper rows, such as those of nested tables, are not included.
			/// </summary>
			private const string TableRowsXPath			= "*/xhtml:tr | xhtml:tr";
			private const string TableColGroupXPath		= "xhtml:colgroup";
			private const string TableColsXPath			= "*/xhtml:col | xhtml:col";
			private const string TableCellsXPath		= "*/xhtml:tr/xhtml:td | xhtml:tr/xhtml:td | */xhtml:tr/xhtml:th | xhtml:tr/xhtml:th";

			// Elements
			private const string TableElement			= "table";
			private const string BodyElement			= "tbody";
			private const string ColsElement			= "colgroup";
			private const string ColElement				= "col";
			private const string TdElement				= "td";
			private const string ThElement				= "th";
			private const string ParagraphElement		= "p";
			/// <summary>
			/// Its value is also used as the span attribute name of col and colgroup elements in
			/// the fixing methods.
			/// </summary>
			private const string PseudoTableCellElement	= "span";

			// Attributes
			private const string ColSpanAttribute		= "colspan";
			private const string RowSpanAttribute		= "rowspan";
			private const string WidthAttribute			= "width";

			#endregion

			#region Fields

			/// <summary>
			/// Children allowed directly under a table; any other child, such as a bare tr, is
			/// moved into the tbody.
			/// </summary>
			private static List<string> allowedTableChildTags = new List<string>(new string[] { "caption", "colgroup", "col", "tbody", "thead", "tfoot" });

			private XmlDocument _Document;
			private XmlNamespaceManager _NsMgr;
			private bool _IsCorrected;
			#endregion

			#region Constructor

			/// <summary>
			/// The document must have a document element, whose namespace is bound to the "xhtml"
			/// prefix.
			/// </summary>
			public TableRequiredTagsFixer(XmlDocument document)
			{
				_Document = document;
				_NsMgr = new XmlNamespaceManager(_Document.NameTable);
				_NsMgr.AddNamespace("xhtml", _Document.DocumentElement.NamespaceURI);
			}

			#endregion

			#region Methods

			public void Execute()
			{
				XmlNodeList tables = _Document.DocumentElement.SelectNodes(TableXPath, _NsMgr);

				for (int i = 0; i < tables.Count; i++)
				{
					FixColGroups(tables[i]);

					FixColsStructure(tables[i]);

					FixTableBody(tables[i]);

					FixTableCellContent(tables[i]);
				}
			}

			
			/// <summary>
			/// Returns the first td or th in document order, or null for a table without cells.
			/// </summary>
			public XmlNode GetFirstCell(XmlNode table)
			{
				XmlNodeList allCells = table.SelectNodes(TableCellsXPath, _NsMgr);
				if (allCells.Count != 0)
				{
					return allCells[0];
				}
				return null;
			}

			public bool IsCorrected
			{
				get { return _IsCorrected; }
			}

			#endregion

			#region Helper methods

			/// <summary>
			/// Every node created through this method marks the table as corrected.
			/// </summary>
			private XmlNode CreateNewNode(string nodeName)
			{
				_IsCorrected = true;
				return _Document.CreateElement(nodeName, _Document.DocumentElement.NamespaceURI);
			}

			/// <summary>
			/// Falls back to defaultValue when the attribute is missing, empty or not an integer,
			/// since parse and overflow exceptions are swallowed. Example: colspan="abc" gives 1
			/// and colspan="3" gives 3.
			/// </summary>
			private int GetElementAttributeValueAsInt32(XmlAttributeCollection attributes, string attributeName, int defaultValue)
			{
				XmlAttribute elementAttribute = attributes[attributeName];

				int result = defaultValue;

				if (elementAttribute != null && !string.IsNullOrEmpty(elementAttribute.Value))
				{
					try
					{
						result = Convert.ToInt32(elementAttribute.Value);
					}
					catch
					{ }
				}
				return result;
			}

			/// <summary>
			/// An empty value removes the attribute; otherwise the attribute is set or replaced.
			/// </summary>
			private void SetAttribute(XmlNode element, string attributeName, string attributeValue)
			{
				if (string.IsNullOrEmpty(attributeValue))
				{
					XmlAttribute attr = element.Attributes[attributeName];
					if (attr != null)
					{
						element.Attributes.Remove(attr);
					}
					return;
				}

				XmlAttribute attribute = element.OwnerDocument.CreateAttribute(attributeName);
				attribute.Value = attributeValue;
				element.Attributes.SetNamedItem(attribute);
			}

			/// <summary>
			/// Counts columns per row, adding each cell's colspan to its own row and to the rows
			/// its rowspan covers. The first width found for each column comes from a single-column
			/// cell and is indexed by the row's running count. Example: row 0 holds td colspan=2
			/// and td width=50, and row 1 holds td width=30. That gives 3 columns with widths
			/// [30,-1,50]. Without rows the method returns -1.
			/// </summary>
			private int EvaluateIndividualColsWidths(XmlNode table, out List<int> colsWidths)
			{
				colsWidths = new List<int>();
				XmlNodeList allRows = table.SelectNodes(TableRowsXPath, _NsMgr);
				int rowsCount = allRows.Count;

				// 1. Count of columns in each row(in table cells terms)
				List<int> rowsColumns = new List<int>(rowsCount);

				for (int i = 0; i < rowsCount; i++)
				{
					rowsColumns.Add(0);
				}

				for (int i = 0; i < rowsCount; i++)
				{
					XmlNode row = allRows[i];

					// Go through cells in row.
					for (int j = 0; j < row.ChildNodes.Count; j++)
					{
						XmlNode cell = row.ChildNodes[j];
						bool isCell = String.Compare(cell.Name,TdElement, true) == 0 || String.Compare(cell.Name,ThElement, true) == 0;

						if (isCell)
						{
							//Evaluate cell's columns number.
							int colspan = Math.Max(GetElementAttributeValueAsInt32(cell.Attributes, ColSpanAttribute, 1), 1);
							int rowspan = Math.Max(GetElementAttributeValueAsInt32(cell.Attributes, RowSpanAttribute, 1), 1);

							// Update current row and next row(according to cell's rowspan).
							for (int k = 0; k < rowspan; k++)
							{
								if (i + k >= rowsCount)
								{
									break;
								}

								rowsColumns[i + k] = rowsColumns[i + k] + colspan;
							}

							// According to DTD - col element must have exactly one span.
							// Assume col element spawns for one column now.
							if (colspan == 1)
							{
								// A percentage or otherwise unparseable width yields -1, meaning
								// unknown.
								int width = Math.Max(GetElementAttributeValueAsInt32(cell.Attributes, WidthAttribute, -1), -1);

								// Get actual columns width from saved data.
								int colWidth = rowsColumns[i];

								while (colsWidths.Count < colWidth)
								{
									// For temporary information.
									colsWidths.Add(-1);
								}
								// Save first evaluated value.
								if (colsWidths[colWidth - 1] == -1)
								{
									colsWidths[colWidth - 1] = width;
								}
							}
						}
					}
				}

				// Get the longest row.
				int maxColumnsCount = -1;
				for (int i = 0; i < rowsCount; i++)
				{
					maxColumnsCount = Math.Max(maxColumnsCount, rowsColumns[i]);
				}

				while (colsWidths.Count < maxColumnsCount)
				{
					colsWidths.Add(-1);
				}

				return maxColumnsCount;
			}

			#endregion

			#region Fixing methods

			// Handling ever existed span attribute.
			private void FixColGroups(XmlNode table)
			{
				XmlNodeList allColGroups = table.SelectNodes(TableColGroupXPath, _NsMgr);

				for (int i = 0; i < allColGroups.Count; i++)
				{
					// Interprete span attribute as colsNum(Can be 0 number) according to "colgroup" tag spec.
					int colsCount = Math.Max(GetElementAttributeValueAsInt32(allColGroups[i].Attributes, PseudoTableCellElement, 1), 1);
				
					XmlNodeList existedCols = allColGroups[i].SelectNodes(TableColsXPath, _NsMgr);
					int spanSum = 0;
					for (int j = 0; j < existedCols.Count; j++)
					{
						spanSum += Math.Max(GetElementAttributeValueAsInt32(existedCols[j].Attributes, PseudoTableCellElement, 1), 1);
					}
					if (colsCount > spanSum)
					{
						for (int j = 0; j < colsCount - spanSum; j++)
						{
							allColGroups[i].AppendChild(CreateNewNode("col"));
						}
					}

					XmlAttribute spanAttribute = allColGroups[i].Attributes[PseudoTableCellElement];
					if (spanAttribute != null)
					{
						allColGroups[i].Attributes.Remove(spanAttribute);
						_IsCorrected = true;
					}
				}


			}

			// Inserts required number of empty cols elements.
			private void FixColsStructure(XmlNode table)
			{
				XmlNodeList allCols = table.SelectNodes(TableColsXPath, _NsMgr);

				// Evaluate actual columns number and individual col elements widths(maybe useful).
				List<int> individualColsWidths;
				int colsActualCount = EvaluateIndividualColsWidths(table, out individualColsWidths);

				// If table has no col elements.
				if (allCols.Count == 0)
				{
					// Insert colgroup element
					XmlNode colGroup = table.PrependChild(CreateNewNode(ColsElement));
					
					// Inserts new col elements.
					for (int i = 0; i < colsActualCount; i++)
					{
						XmlNode newColElement = CreateNewNode(ColElement);
						
						// If it was evaluated use information about individual col width.
						if (individualColsWidths[i] > 0)
						{
							SetAttribute(newColElement, WidthAttribute, individualColsWidths[i].ToString());
						}
						colGroup.AppendChild(newColElement);
					}
					return;
				}

				// Count the colspans.
				int colsCount = 0;

				// 1. Enumerate non-insensitive cols to be sure of cols count.
				for (int i = 0; i < allCols.Count; i++)
				{
					XmlNode col = allCols[i];

					int span = Math.Max(GetElementAttributeValueAsInt32(col.Attributes, PseudoTableCellElement, 1), 1);
					
					colsCount += span;
					
					// Extra cols elements.
					if (colsCount >= colsActualCount)
					{
						// Example: 3 columns with two cols of span 2. At the second col the total
						// is 4, so spanTemp is 1 and the span attribute is removed.
						int spanTemp = span - (colsCount - colsActualCount);
						
						// If current span attribute value isnt less than colsNum difference.
						if (spanTemp != span)
						{
							SetAttribute(col, PseudoTableCellElement, spanTemp == 1 ? "" : spanTemp.ToString());
						}

						// Remove any other extra cols and colspan attribute.
						while(col.NextSibling != null && col.NextSibling.Name == ColElement)
						{
							col.ParentNode.RemoveChild(col.NextSibling);
						}

						return;
					}
				}

				// Not Enough cols. Add colspans.
				XmlNode lastCol = allCols[allCols.Count - 1];
				for (int i = 0; i < colsActualCount - colsCount; i++)
				{
					XmlNode newColElement = CreateNewNode(ColElement);
					lastCol.ParentNode.InsertAfter(newColElement, lastCol);
				}
				
			}

			// Inserts body element, and elements, that are not allowed inside tables.
			private void FixTableBody(XmlNode table)
			{
				XmlNode tableBody = table.SelectSingleNode(TableBodyXPath, _NsMgr);
				if (tableBody == null)
				{
					tableBody = table.AppendChild(CreateNewNode(BodyElement));
				}

				for (int i = table.ChildNodes.Count - 1; i >= 0; --i)
				{
					XmlNode child = table.ChildNodes[i];
					if (!allowedTableChildTags.Contains(child.Name.ToLowerInvariant()))
					{
						if (!(XmlNodeHelper.IsTextNode(child)) || Common.HasRealText(child.Value))
						{
							tableBody.PrependChild(child);
							_IsCorrected = true;
						}

					}
				}
			}


			// Paragraph insertion methods
			private void FixTableCellContent(XmlNode table)
			{
				XmlNodeList allTableCells = table.SelectNodes(TableCellsXPath, _NsMgr);

				foreach (XmlNode tableCell in allTableCells)
				{
					if (tableCell.ChildNodes.Count == 0)
					{
						XmlNode textParagraph = CreateNewNode("p");
						textParagraph.AppendChild(_Document.CreateTextNode(Common.NBSP));
						tableCell.AppendChild(textParagraph);
					}
					else if (tableCell.ChildNodes.Count == 1)
					{
						XmlNode textNode = tableCell.ChildNodes[0];
						if (textNode.NodeType == XmlNodeType.Text || textNode.NodeType == XmlNodeType.Whitespace || textNode.NodeType == XmlNodeType.SignificantWhitespace)
						{
							XmlNode textParagraph = CreateNewNode("p");
							textParagraph.AppendChild(textNode);
							tableCell.AppendChild(textParagraph);
						}
					}
					else
					{
						WrapInlineNodesInParagraph(tableCell);
					}
				}
			}

			/// <summary>
			/// A run starts at an inline element or text node and may include whitespace nodes
			/// between inline nodes. Siblings after the new paragraph are moved into it up to the
			/// run's last inline node, so trailing whitespace stays outside. Example: [text "a", b,
			/// div, text "c"] becomes [p("a", b), div, p("c")].
			/// </summary>
			private void WrapInlineNodesInParagraph(XmlNode parentElement)
			{
				XmlNode node = parentElement.FirstChild;

				while (node != null)
				{
					if (IsInlinedContentNode(node))
					{
						XmlNode paragraphNode = CreateNewNode("p");
						parentElement.InsertBefore(paragraphNode, node);

						XmlNode lastInlineNode = node;

						node = node.NextSibling;
						while (node != null)
						{
							if (IsInlinedContentNode(node))
							{
								lastInlineNode = node;
								node = node.NextSibling;
							}
							else if (node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace)
							{
								node = node.NextSibling;
							}
							else
							{
								break;
							}
						}

						while (paragraphNode.LastChild != lastInlineNode)
						{
							paragraphNode.AppendChild(paragraphNode.NextSibling);
						}

						node = paragraphNode.NextSibling;
					}
					else
					{
						node = node.NextSibling;
					}
				}
			}

			/// <summary>
			/// XmlWhitespace and XmlSignificantWhitespace do not derive from XmlText, so
			/// whitespace-only nodes never start a run.
			/// </summary>
			private bool IsInlinedContentNode(XmlNode node)
			{
				return Common.StandardInlineXHTMLElements.Contains(node.Name.ToLowerInvariant()) || (node is XmlText);
			}


			#endregion
		}

		#endregion Table Required Tags Fixing

		#region Comment Tags Fixing

		/// <summary>
		/// Keeps the first comment container as the first significant child of body and removes any
		/// other containers. With checkRoot set, it also removes comments outside the container,
		/// replies outside a kept comment, markers that resolve to no kept comment, and comments
		/// that no marker references. Every marker is emptied. Any node change, insertion or
		/// removal in the document after construction sets IsCorrected.
		/// </summary>
		internal class CommentTagsFixer
		{
			#region Consts

			/// <summary>
			/// Each query matches the given custom tag with the given class attribute anywhere in
			/// the document.
			/// </summary>
			private static readonly string CommentDivXPath = string.Format("//xhtml:{0}[@class='{1}']", Const.CustomTags.CommentContainer, Const.IDs.CommentContainerStyle);
			private static readonly string CommentXPath = string.Format("//xhtml:{0}[@class='{1}']", Const.CustomTags.Comment, Const.IDs.CommentStyle);
			private static readonly string ReplyCommentXPath = string.Format("//xhtml:{0}[@class='{1}']", Const.CustomTags.Comment, Const.IDs.CommentReplyStyle);
			private static readonly string MarkerXPath = string.Format("//xhtml:{0}[@class='{1}']", Const.CustomTags.CommentMarker, Const.IDs.CommentMarkerStyle);

			#endregion

			#region Fields

			private XmlValidator _validator;
			private XmlDocument _document;
			private XmlNamespaceManager _nsMrg;
			private bool _isCorrected;

			#endregion

			#region Constructor

			public CommentTagsFixer(XmlDocument document, XmlValidator validator)
			{
				_document = document;
				_validator = validator;
				_nsMrg = new XmlNamespaceManager(_document.NameTable);
				_nsMrg.AddNamespace("xhtml", _document.DocumentElement.NamespaceURI);
				document.NodeChanged += HandleNodeChanged;
				document.NodeInserted += HandleNodeChanged;
				document.NodeRemoved += HandleNodeChanged;
			}

			#endregion
		
			#region Methods

			public void Execute(bool checkRoot)
			{
				XmlNode rootComment = null;

				//Searches originally loaded comment which is the first child of the body element. If contains more - removes needless.

				XmlNodeList rootComments = _document.DocumentElement.SelectNodes(CommentDivXPath, _nsMrg);

				if (rootComments.Count > 0)
				{
					rootComment = rootComments[0];
					XmlNode commentParent = rootComment.ParentNode;
					if (commentParent != null)
					{
						XmlNode body = XmlNodeHelper.GetBodyElement(_document);
						if (body != null)
						{
							// A container outside body is moved to the start of body. One inside
							// body is moved only when significant content precedes it.
							if (commentParent != body)
							{
								if (body != null)
								{
									body.PrependChild(rootComment);
								}
							}
							else
							{
								//check if comment element is first element at html body 
								XmlNode previousSibling = rootComment.PreviousSibling;
								while ((previousSibling != null) && _validator.IsUnsignificantWhiteSpace(previousSibling))
								{
									previousSibling = previousSibling.PreviousSibling;
								}
								if ((previousSibling != null) && !_validator.IsUnsignificantWhiteSpace(previousSibling))
								{
									body.PrependChild(rootComment);
								}
							}
						}
					}

					for (int idx = 1; idx < rootComments.Count; idx++)
					{
						XmlNodeHelper.RemoveNode(rootComments[idx]);
					}
				}

				//Checks each comment element and marks it for removing if it is not placed in the root comment element.
				List<XmlNode> removeCandidates = new List<XmlNode>();
				List<XmlNode> comments = new List<XmlNode>();
				List<XmlNode> usedComments = new List<XmlNode>();

				XmlNodeList commentChilds = _document.DocumentElement.SelectNodes(CommentXPath, _nsMrg);
				foreach (XmlNode commentChild in commentChilds)
				{
					XmlNode parent = commentChild.ParentNode;
					
					// With checkRoot set, only comments that are direct children of the kept
					// container survive. Without it, every comment is only sanitised.
					if (checkRoot)
					{
						if ((rootComment == null) || (parent != rootComment))
						{
							removeCandidates.Add(commentChild);
							continue;
						}
					}
					SetWrappedClass(commentChild, false);
					comments.Add(commentChild);
				}

				//Checks each replay comment element.
				XmlNodeList replayComments = _document.DocumentElement.SelectNodes(ReplyCommentXPath, _nsMrg);
				foreach (XmlNode replayComment in replayComments)
				{
					XmlNode parent = replayComment.ParentNode;
					// A reply survives only when its parent is a comment accepted above.
					if (checkRoot && !comments.Contains(parent))
					{
						removeCandidates.Add(replayComment);
					}
					else
					{
						SetWrappedClass(replayComment, true);
					}
				}

				//Checks each comment element id is found.
				XmlNodeList markers = _document.DocumentElement.SelectNodes(MarkerXPath, _nsMrg);
				foreach (XmlNode marker in markers)
				{
					if (checkRoot)
					{
						// The comment ID is derived from the marker's id. The marker survives only
						// when that ID resolves to an accepted comment, and that comment is then
						// recorded as referenced.
						string markerID = CommentSupport.GetCommentIDByMarkerID(XmlNodeHelper.GetXmlAttribute(marker, "id"));
						XmlNode commentElement = Common.GetXmlElementById(_document, markerID);
						if ((commentElement == null) || !comments.Contains(commentElement))
						{
							removeCandidates.Add(marker);
						}
						else
						{
							usedComments.Add(commentElement);
						}
					}
					// Markers are emptied whether or not they are kept.
					Clear(marker);
				}

				if (checkRoot)
				{
					// Accepted comments that no marker referenced are dropped as well. All
					// removals happen after every check has run.
					foreach (XmlNode item in commentChilds)
					{
						if (!usedComments.Contains(item) && !removeCandidates.Contains(item))
						{
							removeCandidates.Add(item);
						}
					}

					foreach (XmlNode item in removeCandidates)
					{
						XmlNodeHelper.RemoveNode(item);
					}
				}

				if (rootComment != null)
				{
					CorrectWhitespaces(rootComment);
				}
			}

			#endregion

			#region Properties

			public bool IsCorrected
			{
				get { return _isCorrected; }
			}

			#endregion

			#region Helper methods

			/// <summary>
			/// Removes every child that is neither a top-level comment nor insignificant
			/// whitespace, and leaves insignificant whitespace in place. A container left without
			/// any comment is removed itself.
			/// </summary>
			private void CorrectWhitespaces(XmlNode rootElement)
			{
				bool hasCommentML = false;
				List<XmlNode> whitespaces = new List<XmlNode>();

				foreach (XmlNode child in rootElement.ChildNodes)
				{
					if ((child.Name == Const.CustomTags.Comment)
						&& (XmlNodeHelper.GetXmlAttribute(child, "class") == Const.IDs.CommentStyle))
					{
						hasCommentML = true;
					}
					else if (!_validator.IsUnsignificantWhiteSpace(child))
					{
						whitespaces.Add(child);
					}
				}

				foreach (XmlNode child in whitespaces)
				{
					XmlNodeHelper.RemoveNode(child);
				}
				if (!hasCommentML)
				{
					XmlNodeHelper.RemoveNode(rootElement);
				}
			}

			/// <summary>
			/// Sanitises the content first. For a top-level comment, content after the first reply
			/// is moved to just before that reply, with text nodes wrapped in p. Example: [p1,
			/// reply1, p2, reply2, p3] becomes [p1, p2, p3, reply1, reply2]. Inserting in reverse
			/// order after the same anchor keeps the original order. A null anchor inserts at the
			/// start.
			/// </summary>
			private void SetWrappedClass(XmlNode commentElementwith, bool isReply)
			{
				Clear2(commentElementwith);

				if (!isReply)
				{
					List<XmlNode> paragraphs = new List<XmlNode>();
					XmlNode previousElement = null;
					XmlNode insertElement = null;
					bool replyFound = false;

					foreach (XmlNode child in commentElementwith.ChildNodes)
					{
						if ((child.Name == Const.CustomTags.Comment)
							&& (XmlNodeHelper.GetXmlAttribute(child, "class") == Const.IDs.CommentReplyStyle))
						{
							if (!replyFound)
							{
								insertElement = previousElement;
							}

							replyFound = true;
						}
						else if (replyFound && !_validator.IsUnsignificantWhiteSpace(child))
						{
							paragraphs.Add(child);
						}
						previousElement = child;
					}

					paragraphs.Reverse();
					foreach (XmlNode paragraph in paragraphs)
					{
						if (XmlNodeHelper.IsTextNode(paragraph))
						{
							commentElementwith.InsertAfter(XmlNodeHelper.EncloseNodeInElements(paragraph, new string[] { "p" }) as XmlNode, insertElement);
						}
						else
						{
							commentElementwith.InsertAfter(paragraph, insertElement);
						}
					}
				}
			}

			/// <summary>
			/// Removes all children, keeping the element itself.
			/// </summary>
			private void Clear(XmlNode element)
			{
				while (element.HasChildNodes)
				{
					element.RemoveChild(element.FirstChild);
				}
			}



			/// <summary>
			/// Recursively removes images, maps, areas, objects, params, marker elements identified
			/// by id, and table and form elements known to the schema. Everything else is searched
			/// further down. Removal waits until the loop ends.
			/// </summary>
			private void Clear2(XmlNode element)
			{
				List<XmlNode> removeItems = new List<XmlNode>();

				foreach (XmlNode child in element.ChildNodes)
				{
					if (child is XmlElement)
					{
						string name = child.Name;
						if ((name == "img") | (name == "map") | (name == "area") | (name == "object") | (name == "param") | (name == "img") | CommentSupport.IsMarkerElementID(XmlNodeHelper.GetXmlAttribute(child, "id")))
						{
							removeItems.Add(child);
						}
						else
						{
							XHTMLSchema.Element el = _validator.GetSchemaElement(child.Name);
							if (el != null)
							{
								if (el.IsTableElement() || el.IsFormElement())
								{
									removeItems.Add(child);
									continue;
								}
							}
							Clear2(child as XmlElement);
						}
					}
				}
				foreach (XmlNode item in removeItems)
				{
					XmlNodeHelper.RemoveNode(item);
				}
			}


			#endregion Helper methods

			#region Event handlers

			/// <summary>
			/// Shared by the change, insert and remove events; any of them counts as a correction.
			/// </summary>
			private void HandleNodeChanged(object sender, XmlNodeChangedEventArgs e)
			{
				_isCorrected = true;
			}


			#endregion Event handlers
		}
		#endregion Comment Tags Fixing

		#endregion

		#endregion
	}
}
