using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.ComponentModel.Design.Serialization;


using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.UICustomization;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;
using C1.Win.Localization;
using StringResources = C1.Win.NormeRel.Internal.StringResources;

namespace C1.Win.NormeRel
{
#if !STANDARD_EDITOR
	/// <summary>
	/// The NormeRel class provides an XHTML content editor in both design and source code modes.
	/// </summary>
	public partial class NormeRel : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize, INotifyPropertyChanged
	{
		#region ** Properties

		/// <summary>
		/// Gets base URI of current document.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Uri BaseUri
		{
			get
			{
				return _baseUri;
			}
		}

		/// <summary>
		/// Gets or sets the current XML content of the editor.
		/// </summary>
		[
		Browsable(true),
		Bindable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		C1Category(typeof(Strings), "Appearance"),
		C1Description(typeof(Strings), "NormeRel.Xml", "Gets or sets the current XML content of the editor."),
		DefaultValue("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n  <head>\r\n    <title>Document Title 1</title>\r\n    <meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n  </head>\r\n  <body>\r\n    <p>&nbsp;</p>\r\n  </body>\r\n</html>"),
		Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))
		]
		public string Xml {
			get
			{
				return SaveXml();
			}
			set
			{
				if (!_initialized)
				{
					_designerXml = value;
					return;
				}

				bool oldIsDirty = IsDirty;
				if (!string.Equals(value, Xml))
				{
					if (_oldXml == null || oldIsDirty || !string.Equals(value, _oldXml))
					{
						LoadXml(value, null);
						_oldXml = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the current text in the editor.
		/// </summary>
		/// <remarks>
		/// This member is overridden by the .NET Framework to allow resetting of the current text on the designer.
		/// </remarks>
		[
		Browsable(true),
		Bindable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		C1Category(typeof(Strings), "Appearance"),
		C1Description(typeof(Strings), "NormeRel.Text", "Gets or sets the current text in the editor."),
		DefaultValue("\u00A0"),
		Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))
		]
		public override string Text
		{
			get
			{
				XmlElement body = C1.Win.Xhtml.XmlNodeHelper.GetBodyElement(this.Document);
				if (body != null)
				{
					StringBuilder sb = new StringBuilder();
					this.BuildNodeText(sb, body);
					if (sb.Length > 0 && sb[sb.Length - 1] == '\n')
						sb.Remove(sb.Length - 1, 1);
					return sb.ToString();
				}
				return string.Empty;
			}
			set
			{
				// do not change the text if the control was create by the designer.
				if (InitializationByDesigner)
					return;

				// set the the property only after intialization is completed
				if (!_initialized)
					return;

				if (this.Mode != EditorMode.Design)
					return;
				if (!string.Equals(value, this.Text))
				{
					XmlDocument doc = this.Document;
					XmlElement body = C1.Win.Xhtml.XmlNodeHelper.GetBodyElement(doc);
					if (body != null)
					{
						string newValue = string.IsNullOrEmpty(value) ? string.Empty : value.Replace("\r\n", "\n");
						string[] lines = newValue.Split('\r', '\n');

						BeginTransaction(StringResources.sTransactionSetDocumentText);
						try
						{
							for (int i = body.ChildNodes.Count - 1; i >= 0; i--)
								body.RemoveChild(body.ChildNodes[i]);
							foreach (string line in lines)
							{
								XmlElement el = doc.CreateElement("p", doc.DocumentElement.NamespaceURI);
								el.AppendChild(doc.CreateTextNode(!string.IsNullOrEmpty(line) ? line : C1.Win.NormeRel.Internal.Common.NBSP));
								body.AppendChild(el);
							}

							CommitTransaction();
						}
						catch
						{
							RollbackTransaction();
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true, if document is dirty; otherwise, False.
		/// </summary>
		[
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.IsDirty", "Returns true, if document is dirty; otherwise, False."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public bool IsDirty
		{
			get
			{
				return _isDirty;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of characters the user can type or paste into the editor control.
		/// </summary>
		[
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.MaxLength", "Gets or sets the maximum number of characters the user can type or paste into the editor control."),
		DefaultValue(-1)
		]
		public int MaxLength
		{
			get
			{
				return _maxLength;
			}
			set
			{
				if (_maxLength != value)
				{
					_maxLength = value;
					RestrictMaxLength();

					if (!DesignMode)
					{
						ClearHistory();
					}
				}
			}
		}

		/// <summary>
		/// Returns the instance of web browser if it's possible.
		/// </summary>
		[
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.WebBrowser", "Returns the ActiveX WebBrowser for current Mode."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public object WebBrowser
		{
			get
			{
				C1WebBrowserBase browser = this.GetCurrentBrowser();
				if (browser == null)
				{
					return null;
				}
				return browser.GetActiveXBrowser();
			}
		}

		/// <summary>
		/// Indicates whether the editor turns Comments feature on or off.
		/// </summary>
		[
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		C1Description(typeof(Strings), "NormeRel.EnableComments", "Indicates whether the editor turns Comments feature on or off."),
		DefaultValue(false)
		]
		public bool EnableComments
		{
			get
			{
				return CommentSupport.Enabled;
			}
			set
			{
				CommentSupport.Enabled = value;
			}
		}

		/// <summary>
		/// Indicates whether the editor allows ad-hoc tags.
		/// </summary>
		[
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		C1Description(typeof(Strings), "NormeRel.AllowAdHocTags", "Indicates whether the editor allows ad-hoc tags."),
		DefaultValue(false)
		]
		public bool AllowAdHocTags
		{
			get { return this._xmlValidator.AllowAdHocTags; }
			set { this._xmlValidator.AllowAdHocTags = value; }
		}

		/// <summary>
		/// Contains information about custom elements and attributes that extend the standard XHTML DTD.
		/// </summary>
		[
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(""),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.XmlExtensions", "Contains information about custom elements and attributes that extend the standard XHTML DTD."),
		Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string XmlExtensions
		{
			get
			{
				return _customizationXMLString;
			}
			set
			{
				_customizationXMLString = value;
				_xmlValidator.LoadCustomization(_customizationXMLString);
			}
		}

		/// <summary>
		/// Provides access to custom dialogs properties.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.NormeRel.UICustomization.CustomDialogs CustomDialogs
		{
			get
			{
				return _customDialogs;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the editor processes shortcuts for basic editing operations.
		/// </summary>
		[
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.KeyboardShortcutsEnabled", "Gets or sets a value indicating whether the editor processes shortcuts for basic editing operations."),
		DefaultValue(true)
		]
		public bool KeyboardShortcutsEnabled
		{
			get
			{
				return _keyboardShortcutsEnabled;
			}
			set
			{
				_keyboardShortcutsEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the insertion point of the current selection.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionStart
		{
			get
			{
				return this._selection.SelectionStart;
			}
			set
			{
				this._selection.SelectionStart = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that represents the number of characters selected in the editor.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionLength
		{
			get
			{
				return this._selection.SelectionLength;
			}
			set
			{
				this._selection.SelectionLength = value;
			}
		}

		/// <summary>
		/// Gets the currently selected text in the editor.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedText
		{
			get
			{
				C1TextRange range = this.Selection;
				if (range != null)
				{
					return range.Text;
				}
				return null;
			}
		}

		/// <summary>
		/// Provides access to the current Selection object.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Selection Selection
		{
			get
			{
				return this._selection;
			}
		}

		/// <summary>
		/// Gets whether you can call the Cut method getting true value or not.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanCut
		{
			get
			{
				if (this.Mode == EditorMode.Design)
				{
					bool result = this.Design.CommandEnabled("cut");
					if (!result)
					{
						IHTMLElement tbl = C1.Win.NormeRel.Internal.Common.GetWholeSelectedTable(this.Design.Document);
						result = tbl != null;
						if (tbl != null)
							C1.Win.NormeRel.Internal.Common.ReleaseComObject(tbl);
					}
					return result;
				}
				else if (this.Mode == EditorMode.Source)
				{
					return this.Source.CanCut;
				}
				return false;
			}
		}

		/// <summary>
		/// Gets whether you can call the Copy method getting true value or not.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanCopy
		{
			get
			{
				if (this.Mode == EditorMode.Design)
				{
					return this.Design.CommandEnabled("copy") && !IsSelectionEmpty(this.Design.Document);
				}
				else if (this.Mode == EditorMode.Source)
				{
					return Source.CanCopy;
				}
				else if (this.Mode == EditorMode.Preview)
				{
					return this.Preview.CommandEnabled("copy");
				}
				return false;
			}
		}

		/// <summary>
		/// Gets whether you can process Paste operation or not.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanPaste
		{
			get
			{
				try
				{
					if (this.Mode == EditorMode.Preview)
						return false;

					DataObject dataObject = new DataObject(Clipboard.GetDataObject());
					if (dataObject == null)
						return false;

					// files has high priority
					if (DataObjectHasFiles(dataObject, this.Mode == EditorMode.Source))
						return true;

					// formatted text
					foreach (string dataFormat in dataObject.GetFormats())
					{
						if (this.Mode == EditorMode.Design || this.Mode == EditorMode.Source)
						{
							if (dataFormat == "Text"
								|| dataFormat == "HTML Format"
								|| dataFormat == "C1 D2HML"
								|| dataFormat == "C1 D2HML Text")
								return true;
						}
					}

					return false;
				}
				catch
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Gets trhe value indicating if the Paste As Text operation is allowed.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanPasteAsText
		{
			get
			{
				try
				{
					if (this.Mode == EditorMode.Preview)
						return false;

					DataObject dataObject = new DataObject(Clipboard.GetDataObject());
					if (dataObject == null)
						return false;

					if (DataObjectHasFiles(dataObject, true)) // files has highest priority
						return true;

					// text in all formats
					foreach (string dataFormat in dataObject.GetFormats())
					{
						if (dataFormat == "Text")
							return true;
						else if (dataFormat == "GarsatiaDragDrop" && this.Mode == EditorMode.Design)
							return true;
					}
					return false;
				}
				catch
				{
					return false;
				}
			}
		}

		#endregion

		#region ** Methods

		/// <summary>
		/// Loads the XHTML CSS file that is used for the Design View.
		/// </summary>
		/// <param name="fileName">CSS file name.</param>
		public void LoadDesignCSS(string fileName)
		{
			if (C1.Win.NormeRel.Internal.Common.IsRelativePath(fileName))
				fileName = C1.Win.Xhtml.Common.MakeAbsolutePath(Application.ExecutablePath, false, fileName);

			_designCSS = fileName;
			_designCSSValue = null;
			if (_initialized)
				SetCSSForBrowser(_browser, fileName, true, true);
		}

		/// <summary>
		/// Loads the XHTML CSS file that is used for the Design View.
		/// </summary>
		/// <param name="stream">Stream with CSS file content.</param>
		public void LoadDesignCSS(Stream stream)
		{
			using (StreamReader sr = new StreamReader(stream))
			{
				_designCSSValue = sr.ReadToEnd();
			}
			_designCSS = null;
			if (_initialized)
				SetCSSForBrowser(_browser, _designCSSValue, true, false);
		}

		/// <summary>
		/// Loads the XHTML CSS file that is used for the Preview Mode.
		/// </summary>
		/// <param name="fileName">CSS file name.</param>
		public void LoadPreviewCSS(string fileName)
		{
			if (C1.Win.NormeRel.Internal.Common.IsRelativePath(fileName))
				fileName = C1.Win.Xhtml.Common.MakeAbsolutePath(Application.ExecutablePath, false, fileName);

			_previewCSS = fileName;
			if (_initialized)
				SetCSSForBrowser(_browserPreview, fileName, false, true);
		}

		/// <summary>
		/// Loads the XHTML CSS file that is used for the Preview Mode.
		/// </summary>
		/// <param name="stream">Stream with CSS file content.</param>
		public void LoadPreviewCSS(Stream stream)
		{
			using (StreamReader sr = new StreamReader(stream))
			{
				_previewCSSValue = sr.ReadToEnd();
			}
			_previewCSS = null;
			if (_initialized)
				SetCSSForBrowser(_browserPreview, _previewCSSValue, false, false);
		}

		/// <summary>
		/// Loads an XHTML document into the editor from a specified string.
		/// </summary>
		/// <param name="xml">The document string.</param>
		/// <param name="baseUri">The base URI of the document. If null undefined.</param>
		/// <returns>True, if the document has been loaded; otherwise, False.</returns>
		public bool LoadXml(string xml, Uri baseUri)
		{
			return this.LoadDocument(xml, baseUri, true, DocumentFormat.XHTML);
		}
		/// <summary>
		/// Loads an XHTML document into the editor from a specified stream.
		/// </summary>
		/// <param name="stream">The document stream.</param>
		/// <param name="baseUri">The base URI of the document.</param>
		/// <returns>True, if the document has been loaded; otherwise, False.</returns>
		public bool LoadXml(Stream stream, Uri baseUri)
		{
			return this.LoadDocument(stream, baseUri, DocumentFormat.XHTML);
		}
		/// <summary>
		/// Loads an XHTML document into the editor from a specified file.
		/// </summary>
		/// <param name="fileName">The XHTML file name.</param>
		/// <returns>True, if the document has been loaded; otherwise, False.</returns>
		public bool LoadXml(string fileName)
		{
			return this.LoadDocument(fileName, true, DocumentFormat.XHTML);
		}
		/// <summary>
		/// Loads an RTF document into the editor from a specified stream.
		/// </summary>
		/// <param name="stream">The document stream.</param>
		/// <param name="baseUri">The base URI of the document.</param>
		/// <returns>True, if the document has been loaded; otherwise, False.</returns>
		public bool LoadRtf(Stream stream, Uri baseUri)
		{
			return this.LoadDocument(stream, baseUri, DocumentFormat.RTF);
		}
		/// <summary>
		/// Loads an RTF document into the editor from a specified file.
		/// </summary>
		/// <param name="fileName">The RTF file name.</param>
		/// <returns>True, if the document has been loaded; otherwise, False.</returns>
		public bool LoadRtf(string fileName)
		{
			return this.LoadDocument(fileName, true, DocumentFormat.RTF);
		}

		/// <summary>
		/// Saves the XHTML content to a specified file.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <returns>True, if the content has been saved; otherwise, False.</returns>
		public bool SaveXml(string fileName)
		{
			return SaveDocument(fileName, DocumentFormat.XHTML);
		}
		/// <summary>
		/// Saves the XHTML content to a specified stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <returns>True, if the content has been saved; otherwise, False.</returns>
		public bool SaveXml(Stream stream)
		{
			return SaveDocument(stream, DocumentFormat.XHTML);
		}
		/// <summary>
		/// Saves the XHTML content to a string.
		/// </summary>
		/// <returns>The XHTML content to a string.</returns>
		public string SaveXml()
		{
			MemoryStream stream = new MemoryStream();
			Encoding encoding;
			if (this._modeSupport.Save<Stream>(stream, this._convertToUTF8, out encoding, DocumentFormat.XHTML))
			{
				this._isDirty = false;
			}
			else
			{
				return null;
			}
			List<byte> bytes = new List<byte>(stream.ToArray());
			// remove UTF-8 byte-order marker
			if (encoding.EncodingName == Encoding.UTF8.EncodingName)
				bytes.RemoveRange(0, 3);
			return encoding.GetString(bytes.ToArray());
		}
		/// <summary>
		/// Saves the RTF content to a specified file.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <returns>True, if the content has been saved; otherwise, False.</returns>
		public bool SaveRtf(string fileName)
		{
			return SaveDocument(fileName, DocumentFormat.RTF);
		}
		/// <summary>
		/// Saves the RTF content to a specified stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <returns>True, if the content has been saved; otherwise, False.</returns>
		public bool SaveRtf(Stream stream)
		{
			return SaveDocument(stream, DocumentFormat.RTF);
		}

		/// <summary>
		/// Validates XHTML content of the editor.
		/// </summary>
		/// <returns>True, if content is valid; otherwise, False.</returns>
		public bool ValidateSource()
		{
			return this._modeSupport.Validate();
		}
		/// <summary>
		/// Reformats XHTML content of the editor.
		/// </summary>
		public void FixSource()
		{
			this._modeSupport.Fix();
		}

		/// <summary>
		/// Starts a new group of commands to activate the Undo and Redo methods.
		/// Call the BeginTransaction method with the title of the group of commands before performing
		/// a new group of commands that must be Undone/Redone as a single unit.
		/// To ensure that you will be able to use the Undo and Redo methods for the current group of
		/// commands, call the CommitTransaction method after performing this group of commands.
		/// </summary>
		/// <param name="title">The command title.</param>
		public void BeginTransaction(string title)
		{
			_focusedBeforeTransaction = this.Focused;
			this.EnableCurrentBrowser(false);

			try
			{
				_selectionKeeper.StoreSelection();
				_synchronizer.BeginTransaction(title);
			}
			catch
			{
				this.EnableCurrentBrowser(true);
			}
		}
		/// <summary>
		/// Ends your group of commands as a single unit without an ability to Undo or Redo it.
		/// In case if you don't use the BeginTransaction method before performing a command
		/// calling this method causes exception.
		/// </summary>
		public void CommitTransaction()
		{
			try
			{
				_synchronizer.CommitTransaction();
			}
			finally
			{
				this.EnableCurrentBrowser(true);
				_selectionKeeper.RestoreSelection();
				if (_focusedBeforeTransaction)
					this.Focus();
				if (this.TransactionCommitted != null)
					this.TransactionCommitted(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Reverts your group of commands as a single unit without a possibility to Undo or Redo it.
		/// This is a last resort way of undoing a group of editing actions that do not permit
		/// using the standard Undo method.
		/// In case if you don't use the BeginTransaction method before performing a command
		/// calling this method causes exception.
		/// </summary>
		public void RollbackTransaction()
		{
			try
			{
				_synchronizer.RollbackTransaction();
			}
			finally
			{
				this.EnableCurrentBrowser(true);
				this.ReloadSelection(false);
			}
		}

		///<overloads>The focus.</overloads>
		///<summary>Sets the focus in the control.</summary>
		///<returns>true if the input focus request was successful; otherwise, false.</returns>
		public bool Focus()
		{
			this.OnBeforeFocus();
			bool res = base.Focus();
			switch (this.Mode)
			{
				case EditorMode.Design:
					this.Design.Focus();
					break;
				case EditorMode.Source:
					this.Source.Focus();
					break;
			}
			return res;
		}

		/// <summary>
		/// Sets the flag indicating that the focus currently set.
		/// </summary>
		internal void OnBeforeFocus()
		{
			this._settingFocus = true;
		}
		/// <summary>
		/// Unsets the flag indicating that the focus currently set.
		/// </summary>
		internal void OnAfterFocus()
		{
			this._settingFocus = false;
		}

		internal void OnSearchExecuted()
		{
			this._setFocusAfterLoading = false;
		}

		/// <summary>
		/// Scrolls the editor's content to the caret posirion if it is outside of the visible area.
		/// </summary>
		public void ScrollIntoView()
		{
			IHTMLSelectionObject selection = null;
			switch (this.Mode)
			{
				case EditorMode.Design:
					selection = this.Design.Document.selection as IHTMLSelectionObject;
					break;
				case EditorMode.Source:
					this.Source.ScrollIntoView();
					break;
				case EditorMode.Preview:
					selection = this.Preview.Document.selection as IHTMLSelectionObject;
					break;
			}
			this.ScrollIntoView(selection);
		}

		/// <summary>
		/// Returns true if a command indicated by type is available; otherwise false.
		/// </summary>
		/// <param name="type">The command to execute.</param>
		/// <returns><b>True</b> if a command indicated by type is available; otherwise, <b>false</b>.</returns>
		public bool CanShowDialog(DialogType type)
		{
			switch (type)
			{
				case DialogType.NewTable:
					return this.Mode == EditorMode.Design && !this.Selection.IsInsideDefinitionTerm && !this.Selection.IsInsideComment &&
						(!this.Selection.IsInsideTable || this.Selection.IsSingleCellSelected);
				case DialogType.Image:
				case DialogType.FlashMovie:
					return this.Mode == EditorMode.Design && !this.Selection.IsInsideComment &&
						(!this.Selection.IsInsideTable || this.Selection.IsSingleCellSelected);
				case DialogType.Hyperlink:
				case DialogType.Bookmark:
					return this.Mode == EditorMode.Design && this.Selection.IsAnchorEnabled;
				case DialogType.Find:
				case DialogType.Replace:
					return this.Mode != EditorMode.Preview;
				case DialogType.Format:
					return this.Mode == EditorMode.Design;
				case DialogType.PageSetup:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Opens a dialog box indicated by type.
		/// </summary>
		/// <param name="type">The type of a dialog box to show.</param>
		public void ShowDialog(DialogType type)
		{
			if (!CanShowDialog(type))
				return;

			switch (type)
			{
				case DialogType.NewTable:
					NewItem(XHTMLTagIndexes.Table);
					break;
				case DialogType.Image:
					ProcessItem(XHTMLTagIndexes.Image);
					break;
				case DialogType.FlashMovie:
					ProcessItem(XHTMLTagIndexes.Object);
					break;
				case DialogType.Hyperlink:
					ProcessItem(XHTMLTagIndexes.Hyperlink);
					break;
				case DialogType.Bookmark:
					ProcessItem(XHTMLTagIndexes.Bookmark);
					break;
				case DialogType.Find:
				case DialogType.Replace:
					if (this._findReplaceSupport == null)
						this._findReplaceSupport = new FindReplaceSupport(this);
					this._findReplaceSupport.Show(type == DialogType.Find);
					break;
				case DialogType.Format:
					if (this._formattingSupport == null)
						this._formattingSupport = new FormattingSupport(this);
					this._formattingSupport.Show();
					break;
				case DialogType.PageSetup:
					this.PageSetup();
					break;
			}
		}

		/// <summary>
		/// Selects whole content.
		/// </summary>
		public void SelectAll()
		{
			if (this.Mode == EditorMode.Source)
			{
				this.Source.SelectAll();
			}
			else
			{
				SelectAllWeb();
			}
		}

		/// <summary>
		/// Selects the specified portion of the text.
		/// </summary>
		public void Select(int start, int length)
		{
			if (this.Mode == EditorMode.Source)
			{
				this.Source.Select(start, length);
			}
			else
			{
				SelectWeb(start, length);
			}
		}

		/// <summary>
		/// Creates a Range object that represents whole NormeRel content.
		/// </summary>
		/// <returns>The C1TextRange object.</returns>
		public C1TextRange CreateRange()
		{
			C1TextRange range = new C1TextRange(this);
			range.Add(new Range(this));
			XmlNamespaceManager resolver = new XmlNamespaceManager(this.Document.NameTable);
			resolver.AddNamespace("xhtml", this.Document.DocumentElement.NamespaceURI);
			XmlNode caretNode = this.Document.SelectSingleNode("//xhtml:body", resolver);
			range[0].MoveToNode(caretNode);
			range.Normalize();

			return range;
		}

		/// <summary>
		/// Creates a Range object.
		/// </summary>
		/// <param name="start">The beginning of a range.</param>
		/// <param name="length">The range length.</param>
		/// <returns>The C1TextRange object.</returns>
		public C1TextRange CreateRange(int start, int length)
		{
			C1TextRange range = this.CreateRange();
			range.Start.Move(MoveUnit.Character, start);
			range.End.MoveTo(range.Start);
			range.End.Move(MoveUnit.Character, length);

			return range;
		}

		/// <summary>
		/// Creates a Range object that represents specified element.
		/// </summary>
		/// <param name="node">The element to move the range to.</param>
		/// <returns>The C1TextRange object.</returns>
		public C1TextRange CreateRange(XmlNode node)
		{
			C1TextRange range = new C1TextRange(this);
			range.Add(new Range(this));
			range.MoveTo(node);
			return range;
		}

		/// <summary>
		/// Creates a Range object, that begins and ends at specified text pointers.
		/// </summary>
		/// <param name="start">The start boundary of a range.</param>
		/// <param name="end">The end boundary of a range.</param>
		/// <returns>Returns the created range.</returns>
		public C1TextRange CreateRange(C1TextPointer start, C1TextPointer end)
		{
			C1TextRange range = new C1TextRange(this);
			range.Add(new Range(this, start, end));
			return range;
		}

		/// <summary>
		/// Returns reference to an ActiveX WebBrowser object located inside of the main browser.
		/// </summary>
		/// <returns>The instance of an ActiveX object.</returns>
		public object GetActiveXInstance()
		{
			return (this.GetBrowserControl() as C1WebBrowserBase).GetActiveXBrowser();
		}

		/// <summary>
		/// Prints whole content of the control. Designer mode is performed using the WebBrowser object.
		/// Source mode is performed using the C1PrintDocument object.
		/// </summary>
		public void Print()
		{
			if (this.Mode == EditorMode.Source)
			{
				this.Source.Print();
			}
			else
			{
				PrintWeb();
			}
		}

		/// <summary>
		/// Prints whole content of the current contol asking a usere to select a printer.
		/// Designer mode is performed using the WebBrowser object.
		/// Source mode is performed using the C1PrintDocument object.
		/// </summary>
		/// <param name="selectPrinter">If true, shows the print dialog and allows a user to select a printer.</param>
		public void Print(bool selectPrinter)
		{
			Print(selectPrinter, null);
		}
		/// <summary>
		/// Prints whole content of the current control asking a user to select a printer.
		/// Designer mode is performed using the WebBrowser object.
		/// Source mode is performed using the C1PrintDocument object and FlexReport templater.
		/// </summary>
		/// <param name="selectPrinter">If true, shows the print dialog and allows a user to select a printer.</param>
		/// <param name="printTemplateFileName">Specifies the report template. Used for Source mode only.</param>
		public void Print(bool selectPrinter, string printTemplateFileName)
		{
			if (this.Mode == EditorMode.Source)
			{
				this.Source.Print(selectPrinter, printTemplateFileName);
			}
			else
			{
				PrintWeb(selectPrinter, printTemplateFileName);
			}
		}

		/// <summary>
		/// Opens the C1PrintPreviewDialog dialog to show a print preview for current content.
		/// </summary>
		public void PrintPreview()
		{
			this.PrintPreview(null);
		}

		/// <summary>
		/// Opens the C1PrintPreviewDialog dialog to show a print preview for current content.
		/// </summary>
		/// <param name="printTemplateFileName">
		/// Specifies the file name of FlexReport template that should be used for printing.
		/// </param>
		public void PrintPreview(string printTemplateFileName)
		{
			if (this.Mode == EditorMode.Source)
			{
				this.Source.PrintPreview(printTemplateFileName);
			}
			else
			{
				PrintPreviewWeb(printTemplateFileName);
			}
		}

		/// <summary>
		/// Deletes the currently selected content and copies it to the clipboard.
		/// </summary>
		public void Cut()
		{
			ExecuteClipboardCommand("Cut");
		}

		/// <summary>
		/// Copies the currently selected content to the clipboard.
		/// </summary>
		public void Copy()
		{
			ExecuteClipboardCommand("Copy");
		}

		/// <summary>
		/// Replaces the currently selected text with a text or image from the clipboard.
		/// </summary>
		public void Paste()
		{
			ExecuteClipboardCommand("Paste");
		}

		/// <summary>
		/// Replaces the currently selected text with a text from the clipboard.
		/// Formatting, images, and objects are pasted as text without any markup.
		/// </summary>
		public void PasteAsText()
		{
			ExecuteClipboardCommand("PasteAsText");
		}

		/// <summary>
		/// Reverts the last editing action.
		/// </summary>
		public void Undo()
		{
			this.History.Undo();
		}

		/// <summary>
		/// Reverses the effect of the Undo operation.
		/// </summary>
		public void Redo()
		{
			this.History.Redo();
		}

		/// <summary>
		/// Indicates whether the Undo operation can be applied to the last executed editing action.
		/// </summary>
		/// <returns>True, if the Undo method can be called; otherwise, False.</returns>
		public bool CanUndo()
		{
			return this.History.CanUndo;
		}

		/// <summary>
		/// Indicates whether the Redo operation can be applied to the last executed editing action.
		/// </summary>
		/// <returns>True, if the Redo method can be called; otherwise, False.</returns>
		public bool CanRedo()
		{
			return this.History.CanRedo;
		}

		#endregion

		#region ** implementation of ISupportInitialize

		/// <summary>
		/// Prepares the editor control to be initialized.
		/// </summary>
		public void BeginInit()
		{
			this._initialized = false;
		}

		/// <summary>
		/// Ends the initialization of the object.
		/// </summary>
		public void EndInit()
		{
			this.ApplyAppearance();
			this.LoadXml(_designerXml, null);
			this.RefreshCSS();
			this.SetDocumentTitle();
			this._initialized = true;
		}

		#endregion

		#region ** event overrides

		protected override System.Drawing.Size DefaultMinimumSize
		{
			get
			{
				return new Size(200, 200);
			}
		}

		protected override void WndProc(ref Message m)
		{
			// WM_SETFOCUS
			if (m.Msg == 0x7 && !_disposing)
			{
				this.Focus();
			}
			base.WndProc(ref m);
		}

		protected override void OnEnter(System.EventArgs e)
		{
			if (!_disposing)
			{
				this.Focus();
			}
			base.OnEnter(e);
		}

		#endregion
	}
#endif
}
