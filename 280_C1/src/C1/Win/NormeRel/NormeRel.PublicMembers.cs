namespace C1.Win.NormeRel
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using System.Xml.Schema;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Globalization;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Security.Permissions;
	using System.Drawing;
	using System.Drawing.Design;
	using System.IO;
	using System.Text;
	using C1.Win.NormeRel.Design;
	using C1.Win.NormeRel.Internal;
	using C1.Win.NormeRel.Internal.HTML;
	using Presentation.Win.Xhtml;
	using Microsoft.Win32;

	/// <summary>
	/// NormeRel is a UserControl that can be used as visual WYSIWYG editor for
	/// applications that allow users to publish HTML content in their own custom 
	/// container controls.
	/// </summary>
	public partial class NormeRel : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize, System.ComponentModel.INotifyPropertyChanged
	{
		#region public members

		/// <summary>
		/// Print Editor content to default printer.
		/// </summary>
		/// <param name="selectPrinter">True - show print dialog, False - print the document to default printer without showing of print dialog</param>
		/// <param name="printTemplateFileName">Path to print template. Pass NULL to use DefaultPrintTemplate.</param>
		public
		void Print(bool selectPrinter, string printTemplateFileName)
		{
			// Source mode prints the raw markup text; Design and Preview both print the rendered
			// page.
			if (Mode == EditorMode.Source)
			{
				this.Source.Print(selectPrinter, printTemplateFileName);
			}
			else
			{
				PrintWeb(selectPrinter, printTemplateFileName);
			}
		}

		/// <summary>
		/// Shows preview before printing document.
		/// </summary>
		public
		void PrintPreview()
		{
			this.PrintPreview(null);
		}

		/// <summary>
		/// Shows preview before printing document.
		/// </summary>
		/// <param name="printTemplateFileName">Path to print template.</param>
		public
			void PrintPreview(string printTemplateFileName)
		{
			if (Mode == EditorMode.Source)
			{
				this.Source.PrintPreview(printTemplateFileName);
			}
			else
			{
				PrintPreviewWeb(printTemplateFileName);
			}
		}

		/// <summary>
		/// Executes Cut command.
		/// </summary>
		public void Cut()
		{
			this.ExecuteClipboardCommand("Cut");
		}
	
		/// <summary>
		/// Executes Copy command.
		/// </summary>
		public void Copy()
		{
			this.ExecuteClipboardCommand("Copy");
		}
	
		/// <summary>
		/// Executes Paste command.
		/// </summary>
		public void Paste()
		{
			this.ExecuteClipboardCommand("Paste");
		}

		/// <summary>
		/// Executes PasteAsText command.
		/// </summary>
		public void PasteAsText()
		{
			this.ExecuteClipboardCommand("PasteAsText");
		}
	

		/// <summary>
		/// Restores the content of NormeRel to it's previous state.
		/// </summary>
		public void Undo()
		{
			this.History.Undo();
		}

		/// <summary>
		/// Determines whether the content of NormeRel can be restored to its former state.
		/// </summary>
		/// <returns>True if the content can be restored, otherwise false</returns>
		public bool CanUndo()
		{
			return this.History.CanUndo;
		}

		/// <summary>
		/// Determines whether the undone content of NormeRel can be restored to its current state.
		/// </summary>
		/// <returns>True if the content can be redone, otherwise false</returns>
		public bool CanRedo()
		{
			return this.History.CanRedo;
		}

		/// <summary>
		/// Re-applies changes to the content of this NormeRel.
		/// </summary>
		public void Redo()
		{
			this.History.Redo();
		}

		#region System.ComponentModel.ISupportInitialize implementation

		/// <summary>
		/// Signals the NormeRel that the initialization is about to begin.
		/// </summary>
		public void BeginInit()
		{
			// While isReady is false, font and color changes do not restyle the content; EndInit
			// applies them all at once.
			isReady = false;
		}

		/// <summary>
		/// Signals the NormeRel that the initialization has ended.
		/// </summary>
		public void EndInit()
		{
			// The appearance is applied before the content loads, and isReady is set only at the
			// end, so changes made during the load do not apply the appearance twice.
			this.ApplyAppearance();
			this.LoadXml(this.statusText, null);
			this.RefreshCSS();
			this.SetDocumentTitle();
			this.isReady = true;
		}

		#endregion

		#region typical overriden methods

		/// <summary>
		/// Overrides DefaultMinimumSize.
		/// </summary>
		protected override Size DefaultMinimumSize
		{
			get
			{
				// Our optimal minimum size - adjust as you please
				return new Size(200, 200);
			}
		}

		/// <summary>
		/// Overrides WndProc.
		/// </summary>
		/// <param name="m">A 'Message', passed by reference, that represents the Windows message to process.</param>
		protected override void WndProc(ref Message m)
		{
			//workaround of problem connected with moving focus from source editor.
			if (m.Msg == WM_SETFOCUS)
				this.Focus();
			base.WndProc(ref m);
		}
		
		/// <summary>
		/// Performs necessary actions when control gets the focus, calls base.OnEnter(e).
		/// </summary>
		/// <param name="e"></param>
		protected override void OnEnter(System.EventArgs e)
		{
			this.Focus();
			base.OnEnter(e);
		}

		/// <summary>
		/// Disposes the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.ReleaseDialogs();
				// Design part
				if (designBrowser != null)
				{
					// Every handler attached to the browsers is removed, so they no longer call
					// into this disposed control. OnClipboardChanged on the design browser has two
					// separate handlers, so both are removed.
					designBrowser.OnSelectionChanged -= new HtmlEventEventHandler(this.OnHTMLSelectionChanged);
					designBrowser.OnShowContextMenu -= new System.EventHandler(OnBrowserShowContextMenu);
					designBrowser.OnChanged -= new ChangedEventHandler(this.OnChanged);
					designBrowser.OnFocusOut -= new HtmlEventEventHandler(this.OnBrowserFocusOut);
					designBrowser.OnFocusIn -= new HtmlEventEventHandler(this.OnBrowserFocusIn);
					designBrowser.OnDocumentLoaded -= new System.EventHandler(this.OnDesignModeDocumentLoaded);
					designBrowser.OnBeforeDrop -= new BeforeDropHandler(this.OnBrowserBeforeDrop);
					designBrowser.OnClipboardChanged -= new System.EventHandler(this.OnDesignBrowserClipboardChanged);
					designBrowser.OnClipboardChanged -= new System.EventHandler(this.OnClipboardChanged);
					designBrowser.OnGenericHTMLEvent -= new HtmlEventEventHandler(this.OnBrowserHTMLEvent);
					designBrowser.OnDragEvent -= new C1.Win.NormeRel.Internal.DragEventHandler(this.OnBrowserDragEvent);
					// The COM event sinks are detached from the design document before their
					// owners are disposed below.
					IHTMLDocument2 document;
					document = designBrowser.Document;
					if (scriptBridge != null)
					{
						ComHelper.DetachEvents(document, scriptBridge);
					}
					if (commandRouter != null)
					{
						ComHelper.DetachEvents(document, commandRouter);
					}
					if (toolbarHandler != null)
					{
						ComHelper.DetachEvents(document, toolbarHandler);
					}
				}

				if (previewBrowser != null)
				{
					previewBrowser.OnShowContextMenu -= new System.EventHandler(OnBrowserShowContextMenu);
					previewBrowser.OnFocusOut -= new HtmlEventEventHandler(this.OnBrowserFocusOut);
					previewBrowser.OnFocusIn -= new HtmlEventEventHandler(this.OnBrowserFocusIn);
					previewBrowser.OnDocumentLoaded -= new System.EventHandler(this.OnPreviewModeDocumentLoaded);
					previewBrowser.OnClipboardChanged -= new System.EventHandler(this.OnClipboardChanged);
					previewBrowser.OnGenericHTMLEvent -= new HtmlEventEventHandler(this.OnBrowserHTMLEvent);
					previewBrowser.OnDragEvent -= new C1.Win.NormeRel.Internal.DragEventHandler(this.OnBrowserDragEvent);
				}

				if (parentForm != null)
				{
					parentForm.Activated -= new System.EventHandler(this.OnActivated);
				}

				if (commandRouter != null)
				{
					commandRouter.Dispose();
				}
				if (toolbarHandler != null)
				{
					toolbarHandler.Dispose();
				}

				if (currentFormatter != null)
				{
					currentFormatter.Clean();
				}

				if (findReplace != null)
				{
					findReplace.Dispose();
				}

				if (editorCommands != null)
				{
					editorCommands.Dispose();
				}

				if (modeSwitcher != null)
				{
					modeSwitcher.Dispose();
				}

				if (pageRenderer != null)
				{
					pageRenderer.Dispose();
				}
			}

			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Raises BeforeSave event.
		/// </summary>
		protected virtual void OnBeforeSave(CancelEventArgs e)
		{
			if (beforeSave != null)
				beforeSave(this, e);
		}

		/// <summary>
		/// Raises AfterSave event.
		/// </summary>
		protected virtual void OnAfterSave(EventArgs e)
		{
			if (afterSave != null)
				afterSave(this, e);
		}

		/// <summary>
		/// Raises HtmlEvent event.
		/// </summary>
		protected virtual void OnHtmlEvent(HtmlEventEventArgs e)
		{
			if (htmlEvent != null)
				htmlEvent(this, e);
		}

		/// <summary>
		/// Raises DocumentChanged event.
		/// </summary>
		protected virtual void OnDocumentChanged(EventArgs e)
		{
			// Both Text and Xml are raised on every change, so bindings to either property
			// refresh. The max-length limit is applied before subscribers run, so they see the
			// content after it has been cut.
			this.NotifyPropertyChanged("Text");
			this.NotifyPropertyChanged("Xml");
			this.RestrictMaxLengthWhenDocumentChanged();
			if (documentChanged != null)
				documentChanged(this, e);
		}

		/// <summary>
		/// Raises SelectionChanged event.
		/// </summary>
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			if (selectionChanged != null)
				selectionChanged(this, e);
		}

		/// <summary>
		/// Raises BeforeModeChange event.
		/// </summary>
		protected virtual void OnBeforeModeChange(BeforeModeChangeEventArgs e)
		{
			if (beforeModeChange != null)
				beforeModeChange(this, e);
		}

		/// <summary>
		/// Raises ModeChanged event.
		/// </summary>
		protected virtual void OnModeChanged(EventArgs e)
		{
			if (modeChanged != null)
				modeChanged(this, e);
		}
		#endregion
		#endregion

		#region private/internal members

		private const int WM_SETFOCUS = 7;
		private const ulong ParagraphFlag = 4ul;
		private const ulong MixedContentFlag = 16384ul;

		#region typical overriden methods

		protected override void OnLoad(EventArgs e)
		{
			if (!this.DesignMode)
			{
				parentForm = this.FindForm();
				if (parentForm != null)
					parentForm.Activated += new System.EventHandler(this.OnActivated);
			}

			modeSwitcher.SetMode(this.Mode);

			base.OnLoad(e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			if (isReady)
				this.ApplyAppearance();
			base.OnBackColorChanged(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			if (isReady)
				this.ApplyAppearance();
			base.OnFontChanged(e);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			if (isReady)
				this.ApplyAppearance();
			base.OnForeColorChanged(e);
		}

		#endregion

		#region applying appearance to content

		private void ApplyAppearance()
		{
			StringBuilder sb = new StringBuilder(10);
			// Each property is written to CSS only when it differs from the control default, so
			// the default look adds no body rule.
			if (this.Font != DefaultFont)
			{
				// The point size is written with a '.' decimal mark, as CSS requires; for example
				// 10.5 under a comma culture gives "10,5", which becomes "10.5". Note that it
				// swaps the currency separator, not the number separator.
				string fontSize = this.Font.SizeInPoints.ToString().Replace(NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator, ".");
				sb.Append(string.Format("font-size:{0}pt;", fontSize));
				if (!string.IsNullOrEmpty(this.Font.FontFamily.Name))
				{
					sb.Append(string.Format("font-family:{0};", this.Font.FontFamily.Name.ToLowerInvariant()));
				}
				if (this.Font.Bold)
				{
					sb.Append("font-weight:bold;");
				}
				if (this.Font.Italic)
				{
					sb.Append("font-style:italic;");
				}
				if (this.Font.Underline && this.Font.Strikeout)
				{
					sb.Append("text-decoration:underline line-through;");
				}
				else if (this.Font.Underline)
				{
					sb.Append("text-decoration:underline;");
				}
				else if (this.Font.Strikeout)
				{
					sb.Append("text-decoration:line-through;");
				}

				browserSource.Font = this.Font;
			}
			if (this.BackColor != DefaultBackColor)
			{
				// A CSS background must be opaque, so alpha is forced to 255. Setting BackColor
				// raises OnBackColorChanged again, which runs this method again while isReady is
				// true.
				if (this.BackColor.A < 255)
				{
					this.BackColor = Color.FromArgb(255, this.BackColor.R, this.BackColor.G, this.BackColor.B);
				}
				sb.Append(string.Format("background-color:{0};", C1.Win.Util.ValuesConverter.ToCSSString(this.BackColor)));
				browserSource.BackColor = this.BackColor;
			}
			if (this.ForeColor != DefaultForeColor)
			{
				sb.Append(string.Format("color:{0};", C1.Win.Util.ValuesConverter.ToCSSString(this.ForeColor)));
				browserSource.ForeColor = this.ForeColor;
			}

			// An empty builder gives an empty string instead of "body {}", which clears any
			// appearance CSS set earlier on all three views.
			string appCss = sb.Length > 0 ? string.Format("body {{{0}}}", sb.ToString()) : "";
			designBrowser.AppearanceCSS = appCss;
			browserSource.AppearanceCSS = appCss;
			previewBrowser.AppearanceCSS = appCss;
		}
		
		#endregion

		#region properties
		
		//DesignMode property overriding
		internal bool DesignMode 
		{ 
			get
			{
				return base.DesignMode;
			}
		}

		/// <summary>
		/// XHTML Type.
		/// </summary>
		internal ReadMode XhtmlType
		{
			get
			{
				return defaultXhtmlType;
			}
			set 
			{
				if (value != defaultXhtmlType)
				{
					ReadMode oldType = defaultXhtmlType;
					defaultXhtmlType = value;
					// The converter is only touched after a document has been loaded; before that
					// only the stored type changes, and the new type takes effect on the next
					// load.
					if (this.wasModeSwitching && this.xhtmlConverter != null)
					{
						this.xhtmlConverter.ResetElementTable();
						if (this.Document != null && this.Document.DocumentElement != null)
						{
							// A transaction already open belongs to the caller, so this setter
							// neither starts, commits nor rolls back one and its changes join that
							// outer transaction.
							bool lockedUndoRedo = this.HasOpenTransaction();
							try
							{
								if (!lockedUndoRedo)
									this.BeginTransaction(StringResources.TransactionChangeXhtmlType);
								this.xhtmlConverter.NormalizeLinksAndAlign(this.Document, false, defaultXhtmlType == ReadMode.V0);
								// Only the V0 type gets a full node conversion; other types only
								// get link and align normalization.
								if (defaultXhtmlType == ReadMode.V0)
									xhtmlConverter.ConvertNode(this.Document.DocumentElement);
								if (!lockedUndoRedo)
									this.CommitTransaction();
							}
							catch
							{
								if (!lockedUndoRedo)
									this.RollbackTransaction();
								defaultXhtmlType = oldType;
								this.xhtmlConverter.ResetElementTable();
								throw;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines if XHTML type will be set automatically when control loads document.
		/// </summary>
		// VSD attributes
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		internal bool AutoDetectXhtmlType
		{
			get
			{
				return isLoaded;
			}
			set
			{
				isLoaded = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(false)]
		internal string ApplicationName 
		{
			get
			{
				// When no name is set, a fixed caption is used for message boxes.
				return pendingHtml ?? @"VelteNor Editor";
			}
			set 
			{
				pendingHtml = value;
			}
		}

		/// <summary>
		/// Root path for the project.
		/// </summary>
		// VSD attributes
		[DefaultValue(@"")]
		[Localization.C1Category(typeof(Strings),"Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Localization.C1Description(typeof(Strings), "NormeRel.ProjectPath", "Root path for the project.")]
		[Browsable(true)]
		internal string ProjectPath
		{
			get 
			{ 
				return cachedTitle;
			}
			set 
			{ 
				cachedTitle = ComHelper.CorrectPathString(value);
			}
		}
	
		/// <summary>
		/// Path to the directory that stores media files.
		/// </summary>
		// VSD attributes
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(@"")]
		internal string MediaPath 
		{
			get 
			{ 
				return cachedLocation;
			}
			set 
			{ 
				cachedLocation = ComHelper.CorrectPathString(value);
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal GlyphTagManager Glyphs
		{
			get
			{
				return formatCache;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public History History
		{
			get
			{
				// Design and Source each keep their own undo history; any other mode uses
				// fallbackHistory, so Undo and Redo in Preview act on that one.
				switch (this.modeSwitcher.Mode)
				{
					case EditorMode.Design:
						return designHistory;
					case EditorMode.Source:
						return sourceHistory;
					default:
						return fallbackHistory;
				}
			}
		}

		/// <summary>
		/// Sets standard dialogs.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal UICustomization.CustomDialogs StandardDialogs
		{
			get
			{
				return primaryDialogs;
			}
		}

		/// <summary>
		/// Strored reference to the design browser.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal C1.Win.NormeRel.Internal.C1WebBrowserBase Design
		{
			get
			{
				return designBrowser;
			}
		}

		/// <summary>
		/// Strored reference to the container for source editor and validation errors grid.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal SplitContainer SourceContainer
		{
			get
			{
				return splitContainer;
			}
		}

		/// <summary>
		/// Strored reference to the validation errors grid.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal ErrorListView ValidateErrorGrid
		{
			get
			{
				return errorSink;
			}
		}

		/// <summary>
		/// Strored reference to the validation source editor.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal SourceEditor Source
		{
			get
			{
				return browserSource;
			}
		}

		/// <summary>
		/// Strored reference to the preview browser.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal C1.Win.NormeRel.Internal.C1WebBrowserBase Preview
		{
			get
			{
				return previewBrowser;
			}
		}

		internal History HistoryDesign
		{
			get
			{
				return designHistory;
			}
		}

		internal string DocPath
		{
			get
			{
				// A file-based base URI gives its local path; any other URI, or none, falls back
				// to the folder of the application executable.
				return 
					ComHelper.CorrectPathString(
					this.baseUri != null && this.baseUri.IsFile
					? this.baseUri.LocalPath
					: System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath)
					);
			}
		}

		internal IHTMLDocument2 HtmlDocument
		{
			get
			{
				return designBrowser.Document;
			}
		}

		internal string FileName
		{
			get
			{
				return this.previousText;
			}
		}

		internal HtmlTableEditDesigner TableBehaviours
		{
			get
			{
				return commandRouter;
			}
		}

		internal string DesignCSS
		{
			get
			{
				return this.cachedPath;
			}
		}

		internal string PreviewCSS
		{
			get
			{
				return this.cachedMediaPath;
			}
		}

		internal FieldsetSelection SelectionKeeper
		{
			get
			{
				return this.statusBarBuilder;
			}
		}
	
		/// <summary>
		/// Gets or sets whether to use save the document with the byte-order mark (BOM)
		/// </summary>
		[Browsable(false)]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal bool SaveWithoutBOM
		{
			get { return this.isHtmlLoaded; }
			set { this.isHtmlLoaded = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal CommentDesigner CommentSupport
		{
			get
			{
				return this.pageRenderer;
			}
		}
		#endregion

		#region internal static methods

		internal static XmlDocument LoadHtmlFileToXmlDocument(string fileName)
		{
			return LoadHtmlFileToXmlDocument(fileName, null);
		}

		internal static XmlDocument LoadHtmlFileToXmlDocument(string fileName, string customization)
		{
			return LoadHtmlFileToXmlDocument(fileName, customization, true);
		}

		internal static XmlDocument LoadHtmlFileToXmlDocument(string fileName, string customization, bool strict)
		{
			if (!System.IO.File.Exists(fileName))
				throw new System.IO.FileNotFoundException(StringResources.FileNotFound, fileName);

			string html;
			using (System.IO.StreamReader sr = new System.IO.StreamReader(fileName, XmlFileHelper.DetectFileEncoding(fileName)))
			{
				html = sr.ReadToEnd();
			}

			XhtmlProcessor engine = new XhtmlProcessor();
			// The customization is applied before the document loads, so the custom element rules
			// shape the parse.
			if (!string.IsNullOrEmpty(customization))
				engine.ConvertMarkupText(customization, false);
			XmlDocument document = new XmlDocument();
			document.PreserveWhitespace = true;
			// With no resolver, external entities and DTDs named in the loaded markup are not
			// fetched.
			document.XmlResolver = null; // Что бы предотвратить выполнение правила Resources access should not be vulnerable to injections
			engine.LoadDocumentInternal(document, html, true, false, WriteMode.V1, strict);
			return document;
		}

		internal static void CheckAndFixXmlDocument(XmlDocument document, string customization)
		{
			CheckAndFixXmlDocument(document, customization, true);
		}

		internal static void CheckAndFixXmlDocument(XmlDocument document, string customization, bool strict)
		{
			XhtmlProcessor engine = new XhtmlProcessor();
			if (!string.IsNullOrEmpty(customization))
				engine.ConvertMarkupText(customization, strict);
			engine.ConvertNodeWithStyles(document.DocumentElement, true, strict);
		}

		internal static bool IsStandardXHTMLElement(string name)
		{
			// BinarySearch needs ComHelper.XhtmlTags sorted with the default string comparer, or
			// matches can be missed.
			return ComHelper.XhtmlTags.BinarySearch(name) >= 0;
		}

		internal void LockSelectionChanged()
		{
			this.isUpdatingSelection = true;
		}

		internal void UnlockSelectionChanged()
		{
			// A selection-changed event is raised once on unlock, and only if a lock was taken, so
			// changes made while locked become one notification.
			if (isUpdatingSelection)
			{
				this.isUpdatingSelection = false;
				this.OnHTMLSelectionChanged(this, new HtmlEventEventArgs(null, HtmlEventTypes.SelectionChange));
			}
		}

		internal void Lock()
		{
			this.errorGrid.Lock();
		}

		internal void Unlock()
		{
			this.errorGrid.Unlock();
		}

		internal XhtmlProcessor XMLValidator
		{
			get
			{
				return this.xhtmlConverter;
			}
		}

		internal bool PreProcessClipboardPaste()
		{
			// A paste is only taken over while the shortcut handler is running code and has not
			// already processed it; otherwise false lets the normal paste go ahead.
			if (this.shortcutHandler.IsCodeExecuting)
			{
				if (this.shortcutHandler.IsProcessed)
					return false;
				return this.shortcutHandler.Paste();
			}
			return false;
		}

		internal void RaiseOnChanged(FlagEventArgs e)
		{
			OnChanged(this, e);
		}

		internal void RaiseOnSelectionChanged(EventArgs e)
		{
			this.OnSelectionChanged(e);
		}

		internal void ReloadSelection()
		{
			this.selectionState.ModifiedDOMSelection(this.currentNode, GetSelectionRanges());
		}

		internal System.Windows.Forms.DialogResult ShowMessageBox(string text, System.Windows.Forms.MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return this.ShowMessageBox(null, text, buttons, icon);
		}

		internal System.Windows.Forms.DialogResult ShowMessageBox(System.Windows.Forms.IWin32Window owner, string text, System.Windows.Forms.MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			if (this.secondaryDialogs.MessageBox != null)
				return this.secondaryDialogs.MessageBox.Show(owner, text, ApplicationName, buttons, icon);
			else
				return System.Windows.Forms.MessageBox.Show(owner, text, ApplicationName, buttons, icon);
		}

		internal void ShowValidateErrors(List<ValidationError> errors)
		{
			// The error markup is created lazily. Old error marks are cleared before the new list
			// is shown, and an empty or null list collapses the error panel.
			if (currentFormatter == null)
				InitValidateErrorMarkup();
			if (currentFormatter != null)
				currentFormatter.ClearPosition();
			if (errors != null && errors.Count > 0)
			{
				splitContainer.Panel2Collapsed = false;
				errorSink.ShowErrors(errors);
				if (currentFormatter != null)
				{
					currentFormatter.SetErrorsSource(errors);
				}
			}
			else
			{
				splitContainer.Panel2Collapsed = true;
			}
		}

		/// <summary>
		/// Loads content into NormeRel
		/// </summary>
		/// <param name="stream">Stream with the content.</param>
		/// <param name="baseUri">Base address of the document.</param>
		/// <param name="format">Format of the content.</param>
		/// <returns>True if the content was successfully loaded, otherwise false</returns>
		internal bool LoadDocument(Stream stream, Uri baseUri, DocumentFormat format)
		{
			string xml = "";
			// The whole stream is read from position 0, whatever its current position, so the
			// stream must support Length and Seek. Text is decoded by StreamReader, which falls
			// back to UTF-8 when there is no byte-order mark.
			byte[] buffer = new byte[stream.Length];
			stream.Seek(0, SeekOrigin.Begin);
			stream.Read(buffer, 0, buffer.Length);
			using (MemoryStream memStream = new MemoryStream(buffer, false))
			{
				using (StreamReader reader = new StreamReader(memStream))
				{
					xml = reader.ReadToEnd();

				}
			}
			string path = baseUri == null ? Path.GetDirectoryName(Application.ExecutablePath) : baseUri.AbsolutePath;

			// Stream loads always run with autoFix set to true.
			return this.LoadDocument(xml, baseUri, true, format);
		}

		internal bool LoadDocument(string xml, Uri uri, bool autoFix, DocumentFormat format)
		{
			this.isDesignLoaded = false;
			this.previousText = null;
			// With no uri, relative links resolve against the folder of the application
			// executable.
			this.baseUri = uri ?? ComHelper.ConvertStringPathToUri(Path.GetDirectoryName(Application.ExecutablePath), null);

			if (format == DocumentFormat.RTF)
			{
				xml = RtfConverter.ConvertToXHTML(xml);
			}
			else if (this.isLoaded)
			{
				this.XhtmlType = ComHelper.DetectXhtmlType(xml, this.defaultXhtmlType);
			}
			// The browser and mode are set up again only after the XML has parsed; a failed load
			// leaves the previous view as it was.
			bool result = this.errorGrid.LoadXmlString(xml, autoFix, this.focusEnabled);
			if (result)
			{
				this.modeSwitcher.InitChangeCommentIcon(this.baseUri);
				this.designBrowser.InitBrowser();
				this.modeSwitcher.SetEditorMode(this.Mode);

				this.RestrictMaxLength();

				this.RefreshCSS();
				if (this.isBrowserReady)
					this.CorrectCursor();
				this.formatCache.Attach(this.designBrowser);

				// From here on, changing XhtmlType converts the loaded document.
				this.wasModeSwitching = true;
				this.searchText = null;
			}

			return result;
		}

		/// <summary>
		/// Saves the content of NormeRel into a stream
		/// </summary>
		/// <param name="stream">Target stream.</param>
		/// <param name="format">Format of the content.</param>
		/// <returns>True if the content was successfully saved, otherwise false</returns>
		internal bool SaveDocument(System.IO.Stream stream, DocumentFormat format)
		{
			System.Text.Encoding fileEncoding;
			bool result = modeSwitcher.SaveDocument<System.IO.Stream>(stream, focusEnabled, out fileEncoding, format);
			if (result)
			{
				this.isDesignLoaded = false;
			}
			return result;
		}

		internal bool SaveDocument(string fileName, DocumentFormat format)
		{
			System.Text.Encoding fileEncoding = null;
			bool result = this.modeSwitcher.SaveDocument<string>(fileName, this.focusEnabled, out fileEncoding, format);
			if (result)
			{
				this.isDesignLoaded = false;
				this.previousText = fileName;
			}
			return result;
		}

		internal void RefreshAllDesignCSS()
		{
			DesignCssRefresher handler = new DesignCssRefresher(this);
			handler.SyncHead();
		}

		internal bool LoadXml(string fileName, bool autoFix)
		{
			return LoadDocument(fileName, autoFix, DocumentFormat.Default);
		}

		internal bool LoadDocument(string fileName, bool autoFix, DocumentFormat format)
		{
			// A relative path is resolved against the executable's location, not against the
			// current directory.
			if (ComHelper.IsRelativeString(fileName))
				fileName = PathResolver.MakeAbsolute(Application.ExecutablePath, false, fileName);
			string xml;
			using (System.IO.StreamReader sr = new System.IO.StreamReader(fileName, XmlFileHelper.DetectFileEncoding(fileName)))
			{
				xml = sr.ReadToEnd();
			}
			// The file name is cleared first, so a failed load leaves no stale name behind.
			this.previousText = null;
			string documentFolder = Path.GetDirectoryName(fileName);
			bool result = LoadDocument(xml, ComHelper.ConvertStringPathToUri(documentFolder, null), autoFix, format);
			if (result)
				this.previousText = fileName;
			return result;
		}

		internal bool NewDocument()
		{
			bool result = false;
			try
			{
				// Any exception while loading is swallowed and reported only as false. If the user
				// declines the save prompt, focus goes back to the editor.
				if (this.PromptUserToSaveChanges())
					result = this.LoadXml(this.GetNewDocumentHTML(), null);
				else
					this.Focus();
			}
			catch
			{
			}
			return result;
		}

		internal bool OpenDocument()
		{
			bool result = false;
			try
			{
				if (this.PromptUserToSaveChanges())
				{
					string fileName = this.GetFileNameToOpenDocument();
					if (!string.IsNullOrEmpty(fileName))
						result = this.LoadDocument(fileName, true, ComHelper.GetFormatType(fileName));
				}
				else
					this.Focus();
			}
			catch
			{
			}
			return result;
		}

		internal bool SaveDocument(string fileName)
		{
			// An empty name asks the user for one; if the user cancels, the result is false and
			// nothing is written.
			bool result = false;
			if (string.IsNullOrEmpty(fileName))
				fileName = this.GetFileNameToSaveDocument();
			if (!string.IsNullOrEmpty(fileName))
			{
				try
				{
					result = SaveDocument(fileName, ComHelper.GetFormatType(fileName));
				}
				catch (Exception ex)
				{
					ShowMessageBox(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			return result;
		}

		/// <summary>
		/// Saves the content of NormeRel into a file
		/// </summary>
		/// <param name="fileName">Target file name.</param>
		/// <returns>True if the content was successfully saved, otherwise false</returns>
		internal bool SaveAs(string fileName)
		{
			// Unlike SaveDocument, this overload always uses the default format and does not reset
			// isDesignLoaded.
			System.Text.Encoding fileEncoding = null;
			bool result = this.modeSwitcher.SaveDocument<string>(fileName, this.focusEnabled, out fileEncoding, DocumentFormat.Default);
			if (result)
			{
				this.previousText = fileName;
			}
			return result;
		}

		internal int GetSelectionStart()
		{
			return TextRangeStyler.GetSelectionStartOffset(this.designBrowser.Document);
		}

		internal void SetSelectionStart(int value)
		{
			TextRangeStyler.SetSelectionStart(this.designBrowser.Document, value);
		}

		internal Control GetBrowserControl()
		{
			return designBrowser;
		}

		internal int GetSelectionLength()
		{
			return GetSelectionRange().Text.Length;
		}

		internal void SetSelectionLength(int value)
		{
			TextRangeStyler.SetSelectionEnd(this.designBrowser.Document, value);
		}

		/// <summary>
		/// Returns the inner HTML of the body element
		/// </summary>
		/// <returns>Inner content</returns>
		internal string GetValue()
		{
			return this.errorGrid.GetXmlString(true, false);
		}

		/// <summary>
		/// Returns a range containing all displayed properties of the selected characters
		/// </summary>
		/// <returns>
		/// A range containing all displayed properties of the selected characters.
		/// </returns>
		internal TextRangeStyler GetSelectionRange()
		{
			TextRangeStyler result = null;
			if (this.modeSwitcher.Mode == EditorMode.Design && this.errorGrid != null && this.errorGrid.XMLDOM != null && this.designBrowser != null && this.designBrowser.Document != null)
			{
				// currentDialog caches the selection wrapper; it is rebuilt only after something
				// clears it, such as SelectRange. Each call returns a fresh range built on copies
				// of its pointers.
				if (currentDialog == null)
				{
					IHTMLDocument2 domNativeDocument = this.designBrowser.Document;
					currentDialog = TextRangeStyler.FromHtmlSelection(this, domNativeDocument, this.errorGrid.XMLDOM);
				}

				result = new TextRangeStyler(this, new C1TextPointer(this, currentDialog.StartPointer), new C1TextPointer(this, currentDialog.EndPointer));
				result.NormalizePointers();
			}
			return result;
		}

		internal C1TextRange GetSelectionRanges()
		{
			return GetSelectionRanges(false);
		}

		internal C1TextRange GetSelectionRanges(bool byDisplayPointer)
		{
			C1TextRange result = null;
			if (this.modeSwitcher.Mode == EditorMode.Design && this.errorGrid != null && this.errorGrid.XMLDOM != null && this.designBrowser != null && this.designBrowser.Document != null)
			{
				if (currentRange == null)
				{
					IHTMLDocument2 domNativeDocument = this.designBrowser.Document;
					currentRange = C1TextRange.FromSelection(this, domNativeDocument, this.errorGrid.XMLDOM, byDisplayPointer);
				}
				
				// The cached range is cloned so callers can change the result without changing the
				// cache.
				result = currentRange.Clone();
			}
			return result;
		}

		/// <summary>
		/// Sets this selection to be the specified range.
		/// </summary>
		/// <param name="range">Range to select.</param>
		internal void SelectRange(TextRangeStyler range)
		{
			if (this.modeSwitcher.Mode != EditorMode.Design)
				return;

			if (range == null)
				throw new ArgumentNullException("range");
			if (!range.HasValidSelection)
				throw new ArgumentException();
			// This check is always true here, because an invalid range has already thrown just
			// above.
			if (range.HasValidSelection)
			{
				// The cached selection objects are cleared so the next GetSelectionRange or
				// GetSelectionRanges call rebuilds them from the new browser selection.
				this.currentDialog = null;
				this.currentRange = null;

				//HACK: IE 7 has problem with selection in specific position that has been encountered by tests.
				//		When range placed in block tag that is empty. As a consequence exception of wrong type is generated.
				//		Solution is to select empty tag in such case
				XmlElement element = range.StartPointer.RightNode as XmlElement;
				// A range that spans exactly one element is selected as that element, by its id
				// attribute, instead of as a text span. The html, head and body elements, and
				// names in ComHelper.NoHTML, select the body instead.
				if (range.StartPointer != range.EndPointer
					&& range.StartPointer.RightNode == range.EndPointer.LeftNode && element != null)
				{
					IHTMLDocument3 doc3 = this.Design.Document as IHTMLDocument3;
					IHTMLDocument2 doc = doc3 as IHTMLDocument2;
					IHTMLElement ctrlToSelect = null;
					string name = element.Name;
					if (name == "html" || name == "head" || name == "body" || ComHelper.NoHTML.Contains(name))
					{
						ctrlToSelect = doc.body;
					}
					else
					{
						string idAttribute = element.GetAttribute(XhtmlConstants.MarkupNames.IdAttribute);
						ctrlToSelect = doc3.getElementById(idAttribute);
					}
					if (ctrlToSelect != null)
						ComHelper.SelectElement(ctrlToSelect);
					ComHelper.ReleaseComObject(ctrlToSelect);
					ctrlToSelect = null;
					doc3 = null;
				}
				else
				{
					IHTMLDocument2 document = this.Design.Document;
					IMarkupPointer startMarkup = C1TextPointer.ToMarkupPointer(range.StartPointer, document as IHTMLDocument3);
					IMarkupPointer endMarkup = C1TextPointer.ToMarkupPointer(range.EndPointer, document as IHTMLDocument3);

					bool isEqual;
					startMarkup.IsEqualTo(endMarkup, out isEqual);
					// For a collapsed range the caret is made visible and a selection change is
					// raised by hand; a non-empty range relies on the browser's own selection
					// event.
					if (isEqual)
					{
						ComHelper.SelectText(startMarkup, startMarkup, document);
						ComHelper.EnsureCursorVisibility(startMarkup, document);
						this.OnHTMLSelectionChanged(this, new HtmlEventEventArgs(null, HtmlEventTypes.SelectionChange));
					}
					else
					{
						ComHelper.SelectText(startMarkup, endMarkup, document);
					}
					// The markup pointers are COM objects and are released at once instead of
					// waiting for finalization.
					ComHelper.ReleaseComObject(startMarkup);
					startMarkup = null;
					ComHelper.ReleaseComObject(endMarkup);
					endMarkup = null;
					document = null;
				}
			}
		}

		#endregion

		#region Analysis methods

		/// <summary>
		/// Determines if document will be edited in transaction mode.
		/// </summary>
		internal bool HasOpenTransaction()
		{
			return this.editorCommands.IsTransactionStarted;
		}

		/// <summary>
		/// Determines that the element is block.
		/// </summary>
		/// <param name="name">Name of the element.</param>
		/// <returns>True if element is block element.</returns>
		internal bool IsBlockElement(string name)
		{
			// BinarySearch needs elementWhitelist sorted with the default comparer.
			return elementWhitelist.BinarySearch(name) >= 0;
		}

		/// <summary>
		/// Determines that the element is block container.
		/// </summary>
		/// <param name="name">Name of the element.</param>
		/// <returns>True if element is container element.</returns>
		internal bool IsBlockContainerElement(string name)
		{
			ElementDefinitions.ElementInfo info = this.XMLValidator.GetElementInfo(name);
			// Unknown element names give false instead of throwing.
			return info != null ? info.IsBlockContainer : false;
		}

		internal bool ElementCanContainText(string name)
		{
			ElementDefinitions.ElementInfo info = this.XMLValidator.GetElementInfo(name);
			return info != null ? info.CanContainText : false;
		}

		internal bool ElementCanContainTag(string name, string tagName)
		{
			ElementDefinitions.ElementInfo info = this.XMLValidator.GetElementInfo(name);
			return info != null ? info.CanContainTag(tagName) : false;
		}

		/// <summary>
		/// Determines that the element is paragraph alike element.
		/// </summary>
		/// <param name="name">Name of the element.</param>
		/// <returns>True if element is paragraph element.</returns>
		internal bool IsParagraphElement(string name)
		{
			ElementDefinitions.ElementInfo info = this.XMLValidator.GetElementInfo(name);
			// ParagraphFlag (4) and MixedContentFlag (16384) are single bits tested against
			// ElementInfo.Flags.
			return info != null ? ((info.Flags & ParagraphFlag) != 0ul) : false;
		}

		internal List<string> GetParagraphElements()
		{
			// The list is built once from the validator and reused; if the element table changes
			// later it is not rebuilt.
			if (customTags == null)
			{
				customTags = new List<string>();
				var list = this.XMLValidator.GetElementsByFlags(ParagraphFlag);
				foreach (ElementDefinitions.ElementInfo info in list)
				{
					customTags.Add(info.ElementName);
				}
			}
			// The list is copied so callers can change it without touching the cache, and "hr" is
			// removed from every copy even though it carries the paragraph flag.
			List<string> result = new List<string>(customTags);
			result.Remove("hr");
			return result;
		}

		internal List<string> GetElementsWithMixedContent()
		{
			if (customAttributes == null)
			{
				customAttributes = new List<string>();
				var list = this.XMLValidator.GetElementsByFlags(MixedContentFlag);
				foreach (ElementDefinitions.ElementInfo info in list)
				{
					customAttributes.Add(info.ElementName);
				}
				// These names are added on top of the flagged elements. Duplicates are not
				// filtered out, so a name that is also flagged appears twice.
				customAttributes.AddRange(new string[] { "li", "dd", "td", "th", "ins", "del" });
			}
			return new List<string>(customAttributes);
		}

		/// <summary>
		/// Determines that the element is inline element.
		/// </summary>
		/// <param name="name">Name of the element.</param>
		/// <returns>True if element is inline element.</returns>
		internal bool IsInlineElement(string name)
		{
			return this.xhtmlConverter.IsInlineElement(name);
		}
		#endregion

		#endregion
	}
}
