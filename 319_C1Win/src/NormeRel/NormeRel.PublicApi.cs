using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using C1.Win.NormeRel.Internal;
using C1.Win.Xhtml;
using C1.Win.Xhtml.Validators;
using C1.Win.Localization;

namespace C1.Win.NormeRel
{
	public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
	{
		#region Implemented API
		#region Dialogs
		/// <summary>
		/// Shows the associated dialog type if it is available. 
		/// </summary>
		/// <param name="type">Dialog type.</param>
		public void ShowDialog(DialogType type)
		{
			// Dialog types that cannot be shown are ignored silently, without an exception.
			if (!this.CanShowDialog(type))
				return;
			switch (type)
			{
				case DialogType.Format:
					// Dialog helpers are created on first use and reused afterwards; Dispose
					// releases them.
					if (_formatting == null)
						_formatting = new UICustomization.FormattingSupport(this);
					_formatting.Show();
					break;
				case DialogType.Replace:
				case DialogType.Find:
					if (_findReplace == null)
						_findReplace = new UICustomization.FindReplaceSupport(this);
					// One helper serves both dialogs; true opens it on the Find page.
					_findReplace.Show(type == DialogType.Find);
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
				case DialogType.NewTable:
					NewItem(XHTMLTagIndexes.Table);
					break;
				case DialogType.PageSetup:
					PageSetup();
					break;
			}
		}
		#endregion Dialogs
		#region Text selection

		/// <summary>
		/// Selects all text in the editor.
		/// </summary>
		public void SelectAll()
		{
			if (this.Mode == EditorMode.Source)
				this.Source.SelectAll();
			else
				this.SelectAllWeb();
		}

		/// <summary>
		/// Selects the specified text in the editor.
		/// </summary>
		/// <param name="start">The index of the first character to be selected.</param>
		/// <param name="length">The number of characters that will be selected.</param>
		public void Select(int start, int length)
		{
			if (this.Mode == EditorMode.Source)
				this.Source.Select(start, length);
			else
				this.SelectWeb(start, length);
		}

		/// <summary>
		/// Creates new instance of multirange consisting of one range that selects whole document.
		/// </summary>
		/// <returns>C1TextRange instance.</returns>
		public C1TextRange CreateRange()
		{
			// The range starts at the body element, so text offsets from CreateRange(start,
			// length) count from the body, not from the document root.
			C1TextRange ret = new C1TextRange(this);
			ret.Add(new Range(this));
			XmlNamespaceManager xmlmgr = new XmlNamespaceManager(Document.NameTable);
			XmlNode elem;
			// XPath needs a prefix bound to the root's namespace; a bare "//body" would not match
			// elements that are in a namespace.
			xmlmgr.AddNamespace("xhtml", Document.DocumentElement.NamespaceURI);
			elem = Document.SelectSingleNode("//xhtml:body", xmlmgr);
			ret[0].MoveToNode(elem);
			ret.Normalize();
			return ret;
		}

		/// <summary>
		/// Creates new instance of multirange consisting of one range that selects specified part of editor text.
		/// </summary>
		/// <param name="start">The index of the first character in character range.</param>
		/// <param name="length">The number of characters in character range. This includes all characters, specifically including tag characters.</param>
		/// <returns>C1TextRange instance.</returns>
		public C1TextRange CreateRange(int start, int length)
		{
			// The end is first set equal to the start, so length is counted from start and not
			// from the beginning of the body.
			C1TextRange ret = this.CreateRange();
			ret.Start.Move(MoveUnit.Character, start);
			ret.End.MoveTo(ret.Start);
			ret.End.Move(MoveUnit.Character, length);
			return ret;
		}

		/// <summary>
		/// Creates new instance of multirange consisting of one range that contains specified XmlNode.
		/// <para>Node position is changed after call of this method, because range says that point is between nodes.</para>
		/// </summary>
		/// <param name="node">Node to create range from.</param>
		/// <returns>C1TextRange instance.</returns>
		public C1TextRange CreateRange(XmlNode node)
		{
			C1TextRange ret = new C1TextRange(this);
			ret.Add(new Range(this));
			ret.MoveTo(node);
			return ret;
		}

		/// <summary>
		/// Creates new instance of multirange consisting of one range based on two nodes.
		/// </summary>
		/// <param name="start">Start text pointer.</param>
		/// <param name="end">End text pointer.</param>
		/// <returns>C1TextRange instance.</returns>
		public C1TextRange CreateRange(C1TextPointer start, C1TextPointer end)
		{
			C1TextRange ret = new C1TextRange(this);
			ret.Add(new Range(this, start, end));
			return ret;
		}

		#endregion Text selection
		#region Access to ActiveX objects

		/// <summary>
		/// Gets the underlying browser object.
		/// </summary>
		public object GetActiveXInstance()
		{
			// Throws NullReferenceException when the browser control is not a C1WebBrowserBase.
			return (this.GetBrowserControl() as C1WebBrowserBase).GetActiveXBrowser();
		}

		#endregion Access to ActiveX objects

		#region Clipboard

		/// <summary>
		/// Removes the current selection from the control and copies 
		/// it to the <see cref="System.Windows.Forms.Clipboard" />.
		/// </summary>
		public void Cut()
		{
			this.ExecuteClipboardCommand("Cut");
		}

		/// <summary>
		/// Copies the current selection to the <see cref="System.Windows.Forms.Clipboard" />.
		/// </summary>
		public void Copy()
		{
			this.ExecuteClipboardCommand("Copy");
		}

		/// <summary>
		/// Replaces the current selection with the contents of the <see cref="System.Windows.Forms.Clipboard" />.
		/// </summary>
		public void Paste()
		{
			this.ExecuteClipboardCommand("Paste");
		}

		/// <summary>
		/// Replaces the current selection with the text contents of the <see cref="System.Windows.Forms.Clipboard" />.
		/// </summary>
		public void PasteAsText()
		{
			this.ExecuteClipboardCommand("PasteAsText");
		}

		#endregion  Clipboard
		#region Printing

		/// <summary>
		/// Shows a print dialog and prints the document.
		/// </summary>
		public void Print()
		{
			if (this.Mode == EditorMode.Source)
				this.Source.Print();
			else
				this.PrintWeb();
		}

		/// <summary>
		/// Shows a print dialog and prints the document.
		/// </summary>
		/// <param name="selectPrinter">If <c>true</c> use print dialog to get printing options, otherwise prints with default options.</param>
		public void Print(bool selectPrinter)
		{
			this.Print(selectPrinter, null);
		}

		/// <summary>
		/// Prints the document with custom page header, footer and layout.
		/// </summary>
		/// <param name="selectPrinter">If <c>true</c> use print dialog to get printing options, otherwise prints with default options.</param>
		/// <param name="printTemplateFileName">Relative or absolute path to FlexReport file or printing template name.</param>
		/// <remarks>
		/// <para>If printing template specified by path to FlexReport file, then defined page header and footer will be used. 
		/// To find printing templates, use <see cref="Internal.Common.GetPrintTemplatesList(Type)"/>.</para>
		/// <para>If <paramref name="printTemplateFileName"/> == <c>null</c> then printing templates will be not used.</para>
		/// </remarks>
		public void Print(bool selectPrinter, string printTemplateFileName)
		{
			if (this.Mode == C1.Win.NormeRel.EditorMode.Source)
				this.Source.Print(selectPrinter, printTemplateFileName);
			else
				this.PrintWeb(selectPrinter, printTemplateFileName);
		}

		/// <summary>
		/// Shows the print preview window and prints the preview to the default printer.
		/// </summary>		
		public void PrintPreview()
		{
			this.PrintPreview(null);
		}

		/// <summary>
		/// Shows the print preview window and prints the preview with custom page header, footer and layout.
		/// </summary>
		/// <param name="printTemplateFileName">Relative or absolute path to FlexReport file or printing template name.</param>
		/// <remarks>
		/// <para>If printing template specified by path to FlexReport file, then defined page header and footer will be used. 
		/// To find printing templates, use <see cref="Internal.Common.GetPrintTemplatesList(Type)"/>.</para>
		/// <para>If <paramref name="printTemplateFileName"/> == <c>null</c> then printing templates will be not used.</para>
		/// </remarks>
		public void PrintPreview(string printTemplateFileName)
		{
			if (this.Mode == C1.Win.NormeRel.EditorMode.Source)
				this.Source.PrintPreview(printTemplateFileName);
			else
				this.PrintPreviewWeb(printTemplateFileName);
		}

		#endregion
		#region Undo/Redo

		/// <summary>
		/// Undoes the last edit action.
		/// </summary>
		public void Undo()
		{
			History.Undo();
		}

		/// <summary>
		/// Redoes the last edit action.
		/// </summary>
		public void Redo()
		{
			History.Redo();
		}

		/// <summary>
		/// Gets a value indicating whether can undo.
		/// </summary>
		/// <value><c>true</c> if can undo; otherwise, <c>false</c>.</value>
		public bool CanUndo()
		{
			return History.CanUndo;
		}

		/// <summary>
		/// Gets a value indicating whether can redo.
		/// </summary>
		/// <value><c>true</c> if can redo; otherwise, <c>false</c>.</value>
		public bool CanRedo()
		{
			return History.CanRedo;
		}

		#endregion Undo/Redo
		#region Implementation of ISupportInitialize

		/// <summary>Implementation of <see cref="ISupportInitialize"/>.</summary> 
		public void BeginInit()
		{
			// BeginInit clears the flag so appearance changes made during designer initialization
			// do not reapply CSS each time.
			this._init = false;
		}

		/// <summary>Implementation of <see cref="ISupportInitialize"/>.</summary>
		public void EndInit()
		{
			// Appearance is applied before loading so the first load already uses the body CSS.
			// The flag is set last, enabling live appearance updates after initialization.
			this.ApplyAppearance();
			this.LoadXml(this._text, null);
			this.RefreshCSS();
			this.SetDocumentTitle();
			this._init = true;
		}

		#endregion Implementation of ISupportInitialize

		#endregion Implemented API
		#region Event handling

		#region Overrides

		/// <summary>Minimum size.</summary> 
		protected override Size DefaultMinimumSize
		{
			get
			{
				return new Size(200, 200);
			}
		}

		/// <summary>WndProc method override</summary>
		protected override void WndProc(ref Message m)
		{
			// Focus is passed on for focus messages unless disposal is running; base handling
			// always follows.
			if (m.Msg == Internal.Common.WM_SETFOCUS && !this._disposed)
				this.Focus();
			base.WndProc(ref m);
		}

		/// <summary>OnEnter method override.</summary>
		protected override void OnEnter(EventArgs e)
		{
			if (!this._disposed)
				this.Focus();
			base.OnEnter(e);
		}

		/// <summary>Dispose method override.</summary>
		protected override void Dispose(bool disposing)
		{
			// Marks the control disposed first so WndProc and OnEnter stop refocusing while child
			// browsers are being torn down.
			if (disposing)
			{
				this._disposed = true;

				if (this._editingGlyphs != null)
				{
					this._editingGlyphs.Dispose();
					this._editingGlyphs = null;
				}
				if (this._historyDesign != null)
				{
					this._historyDesign.Dispose();
					this._historyDesign = null;
				}
				if (this._historySource != null)
				{
					this._historySource.Dispose();
					this._historySource = null;
				}
				if (this._historyDefault != null)
				{
					this._historyDefault.Dispose();
					this._historyDefault = null;
				}
				this.ReleaseDialogs();
				if (this._designBrowser != null)
				{
					// Handlers are detached and designers removed from the HTML document before
					// the browser is disposed, so the browser cannot call back into a
					// half-disposed editor.
					this._designBrowser.Editor = null;
					this._designBrowser.OnSelectionChanged -= new HtmlEventEventHandler(this.OnHTMLSelectionChanged);
					this._designBrowser.OnShowContextMenu -= new EventHandler(this.OnBrowserShowContextMenu);
					this._designBrowser.OnChanged -= new DocumentChangedEventHandler(this.OnChanged);
					this._designBrowser.OnFocusOut -= new HtmlEventEventHandler(OnBrowserFocusOut);
					this._designBrowser.OnFocusIn -= new HtmlEventEventHandler(this.OnBrowserFocusIn);
					this._designBrowser.OnDocumentLoaded -= new EventHandler(this.OnDesignModeDocumentLoaded);
					this._designBrowser.OnBeforeDrop -= new Internal.NotifyDropEventHandler(OnBrowserBeforeDrop);
					this._designBrowser.OnClipboardChanged -= new EventHandler(this.OnDesignBrowserClipboardChanged);
					this._designBrowser.OnClipboardChanged -= new EventHandler(this.OnClipboardChanged);
					this._designBrowser.OnGenericHTMLEvent -= new HtmlEventEventHandler(this.OnBrowserHTMLEvent);
					this._designBrowser.OnDragEvent -= new Internal.NotifyDragEventHandler(this.OnBrowserDragEvent);

					// Designers can only be removed while the browser still has a document;
					// without one this step is skipped.
					Internal.HTML.IHTMLDocument2 doc = _designBrowser.Document;
					if (this._designTransformer != null && doc != null)
						Internal.Common.RemoveDesigner(doc, this._designTransformer);
					if (this._mshtmlTableBehaviours != null && doc != null)
						Internal.Common.RemoveDesigner(doc, this._mshtmlTableBehaviours);
					if (this._mshtmlCacheTableDesigner != null && doc != null)
						Internal.Common.RemoveDesigner(doc, this._mshtmlCacheTableDesigner);

					this._designBrowser.Parent = null;
					this._designBrowser.Dispose();
					this._designBrowser = null;
				}
				if (this._previewBrowser != null)
				{
					this._previewBrowser.Editor = null;
					this._previewBrowser.OnShowContextMenu -= new EventHandler(this.OnBrowserShowContextMenu);
					this._previewBrowser.OnFocusOut -= new HtmlEventEventHandler(OnBrowserFocusOut);
					this._previewBrowser.OnFocusIn -= new HtmlEventEventHandler(this.OnBrowserFocusIn);
					this._previewBrowser.OnDocumentLoaded -= new EventHandler(this.OnPreviewModeDocumentLoaded);
					this._previewBrowser.OnClipboardChanged -= new EventHandler(this.OnClipboardChanged);
					this._previewBrowser.OnGenericHTMLEvent -= new HtmlEventEventHandler(this.OnBrowserHTMLEvent);
					this._previewBrowser.OnDragEvent -= new NotifyDragEventHandler(this.OnBrowserDragEvent);
					this._previewBrowser.OnSelectionChanged -= new HtmlEventEventHandler(this.OnHTMLSelectionChanged);
					this._previewBrowser.Parent = null;
					this._previewBrowser.Dispose();
					this._previewBrowser = null;
				}
				if (this._browserSource != null)
				{
					this._browserSource.ContextMenuStrip = null;
					this._browserSource.SelectionChanged -= new HtmlEventEventHandler(this.OnHTMLSelectionChanged);
					this._browserSource.ShowContextMenu -= new EventHandler(this.OnBrowserShowContextMenu);
					this._browserSource.DocumentChanged -= new DocumentChangedEventHandler(this.OnChanged);
					this._browserSource.FocusOut -= new HtmlEventEventHandler(OnBrowserFocusOut);
					this._browserSource.FocusIn -= new HtmlEventEventHandler(this.OnBrowserFocusIn);
					this._browserSource.DocumentLoaded -= new EventHandler(this.OnSourceModeDocumentLoaded);
					this._browserSource.BeforeDrop -= new Internal.NotifyDropEventHandler(OnBrowserBeforeDrop);
					this._browserSource.ClipboardChanged -= new EventHandler(this.OnClipboardChanged);
					this._browserSource.HtmlEvent -= new HtmlEventEventHandler(this.OnBrowserHTMLEvent);
					this._browserSource.Click -= new EventHandler(this._browserSource_Click);
					this._browserSource.DoubleClick -= new EventHandler(this._browserSource_DoubleClick);
					this._browserSource.MouseClick -= new MouseEventHandler(this._browserSource_MouseClick);
					this._browserSource.MouseDoubleClick -= new MouseEventHandler(this._browserSource_MouseDoubleClick);
					this._browserSource.MouseDown -= new MouseEventHandler(this._browserSource_MouseDown);
					this._browserSource.MouseUp -= new MouseEventHandler(this._browserSource_MouseUp);
					this._browserSource.MouseMove -= new MouseEventHandler(this._browserSource_MouseMove);
					this._browserSource.MouseEnter -= new EventHandler(this._browserSource_MouseEnter);
					this._browserSource.MouseLeave -= new EventHandler(this._browserSource_MouseLeave);
					this._browserSource.Drag -= new NotifyDragEventHandler(this.OnBrowserDragEvent);
					this._browserSource.Parent = null;
					this._browserSource.Dispose();
					this._browserSource = null;
				}
				if (this._tabsSupport != null)
				{
					this._tabsSupport.OnBeforeModeChanged -= new BeforeModeChangeEventHandler(this.OnBeforeEditorModeChange);
					this._tabsSupport.Dispose();
					this._tabsSupport = null;
				}
				if (this.m_xmlValidator != null)
				{
					this.m_xmlValidator.EditorSink = null;
					this.m_xmlValidator = null;
				}

				if (this._toplevelForm != null)
					this._toplevelForm.Activated -= new EventHandler(OnActivated);
				this._designTransformer = null;
				if (this._mshtmlTableBehaviours != null)
					this._mshtmlTableBehaviours.Dispose();
				this._mshtmlTableBehaviours = null;
				if (this._mshtmlCacheTableDesigner != null)
					this._mshtmlCacheTableDesigner.Dispose();
				this._mshtmlCacheTableDesigner = null;
				if (this._sourceDocument != null)
				{
					this._sourceDocument.Dispose();
					this._sourceDocument = null;
				}
				if (this._findReplace != null)
					this._findReplace.Dispose();
				this._findReplace = null;
				if (this._xmlDocumentKeeper != null)
				{
					this._xmlDocumentKeeper.OnXmlDocumentChanged -= new DocumentChangedEventHandler(this.OnChanged);
					this._xmlDocumentKeeper.Dispose();
					this._xmlDocumentKeeper = null;
				}
				if (this._validateErrorGrid != null)
				{
					this._validateErrorGrid.OnGotoError -= new Internal.GotoErrorEventHandler(this._validateErrorGrid_OnGotoError);
					this._validateErrorGrid.Dispose();
					this._validateErrorGrid = null;
				}
				if (this._cssHashtable != null)
				{
					this._cssHashtable.Dispose();
					this._cssHashtable = null;
				}
				if (this._commentCommand != null)
				{
					this._commentCommand.Dispose();
					this._commentCommand = null;
				}
				this._selectionKeeper = null;
				if (this._tabsSupport != null)
				{
					this._tabsSupport.Dispose();
					this._tabsSupport = null;
				}
				if (this._selectionChanger != null)
				{
					this._selectionChanger.Dispose();
					this._selectionChanger = null;
				}
				this._clipboardSelectionKeeper = null;
				this._documentKeeper = null;
				if (this._sourceContainer != null)
				{
					this._sourceContainer.Dispose();
					this._sourceContainer = null;
				}
			}
			// Runs only when disposing, like the block above.
			if (disposing && this._btCustomization != null)
				this._btCustomization.Dispose();
			base.Dispose(disposing);
			// Reset after base disposal completes, so the flag is true only while disposal is
			// running.
			this._disposed = false;
		}
		#endregion Overrides

		#region Virtual methods to call BeforeSave / OnAfterSave
		/// <summary>
		/// Raises the <see cref="NormeRel.BeforeSave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnBeforeSave(CancelEventArgs e)
		{
			if (this.BeforeSave != null)
				this.BeforeSave(this, e);
		}

		/// <summary>
		/// Raises the <see cref="NormeRel.AfterSave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnAfterSave(EventArgs e)
		{
			if (this.AfterSave != null)
				this.AfterSave(this, e);
		}

		#endregion

		#region Virtual methods to call HtmlEvent

		/// <summary>
		/// Raises the <see cref="NormeRel.HtmlEvent"/> event.
		/// </summary>
		/// <param name="e">A <see cref="HtmlEventEventArgs"/> instance containing the event data.</param>
		protected virtual void OnHtmlEvent(HtmlEventEventArgs e)
		{
			if (this.HtmlEvent != null)
				this.HtmlEvent(this, e);
		}

		#endregion Virtual methods to call HtmlEvent

		#region Virtual methods to call DocumentChanged

		/// <summary>Raise OnDocumentChanged event.</summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDocumentChanged(EventArgs e)
		{
			// Property notifications are raised before the length limit is enforced and before
			// DocumentChanged handlers run.
			this.NotifyPropertyChanged("Text");
			this.NotifyPropertyChanged("Xml");
			this.RestrictMaxLengthWhenDocumentChanged();
			if (this.DocumentChanged != null)
				this.DocumentChanged(this, e);
		}

		#endregion Virtual methods to call DocumentChanged
		#region Virtual methods to call SelectionChanged

		/// <summary>Raise InternalSelectionChanged event.</summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			if (this.SelectionChanged != null)
				this.SelectionChanged(this, e);
		}
		#endregion Virtual methods to call SelectionChanged

		#region Virtual methods to call BeforeModeChange / ModeChanged

		/// <summary>Raise OnBeforeModeChange event.</summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnBeforeModeChange(BeforeModeChangeEventArgs e)
		{
			if (this.BeforeModeChange != null)
				this.BeforeModeChange(this, e);
		}

		/// <summary>Raise OnModeChanged event.</summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnModeChanged(EventArgs e)
		{
			if (this.ModeChanged != null)
				this.ModeChanged(this, e);
		}

		#endregion Virtual methods to call ModeChanged / BeforeModeChange
		#region OnLoad

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.UserControl.Load"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			// The form is located only at run time; at design time no Activated handler is
			// attached.
			if (!this.DesignMode)
			{
				this._toplevelForm = this.FindForm();
				if (this._toplevelForm != null)
					this._toplevelForm.Activated += new EventHandler(this.OnActivated);
			}
			// Shows the browser for the current mode only once the control is loaded.
			this._tabsSupport.SetBrowserVisibility(this.Mode);
			base.OnLoad(e);
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.BackColorChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			if (this._init)
				this.ApplyAppearance();
			base.OnBackColorChanged(e);
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.FontChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			if (this._init)
				this.ApplyAppearance();
			base.OnFontChanged(e);
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.ForeColorChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			if (this._init)
				this.ApplyAppearance();
			base.OnForeColorChanged(e);
		}

		#endregion OnLoad

		private void ApplyAppearance()
		{
			StringBuilder sb = new StringBuilder();
			// Reference comparison: only a Font object other than the shared default produces font
			// CSS.
			if (this.Font != System.Windows.Forms.Control.DefaultFont)
			{
				// The size is written with '.' as the decimal separator, because CSS requires it;
				// e.g. 10,5 becomes "10.5pt" under a comma locale. The currency separator is the
				// one replaced.
				String fontsz = this.Font.SizeInPoints.ToString().Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator, ".");
				sb.Append(String.Format("font-size:{0}pt;", fontsz));
				if (!String.IsNullOrEmpty(this.Font.FontFamily.Name))
					sb.Append(String.Format("font-family:{0};", this.Font.FontFamily.Name.ToLowerInvariant()));
				if (this.Font.Bold)
					sb.Append("font-weight:bold;");
				if (this.Font.Italic)
					sb.Append("font-style:italic;");
				if (this.Font.Underline && this.Font.Strikeout)
					sb.Append("text-decoration:underline line-through;");
				else if (this.Font.Underline)
					sb.Append("text-decoration:underline;");
				else if (this.Font.Strikeout)
					sb.Append("text-decoration:line-through;");
				//Must copy even font
				this._browserSource.Font = this.Font;
			}
			// A partly transparent BackColor is made opaque in place, which raises
			// BackColorChanged and runs this method again with the opaque value.
			if (!this.BackColor.Equals(System.Windows.Forms.Control.DefaultBackColor))
			{
				//Ignore transparency chanel
				if (this.BackColor.A < 255)
					this.BackColor = System.Drawing.Color.FromArgb(255, this.BackColor.R, this.BackColor.G, this.BackColor.B);
				sb.Append(String.Format("background-color:{0};", Util.ValuesConverter.ToCSSString(this.BackColor)));
				this._browserSource.BackColor = this.BackColor;
			}
			if (!this.ForeColor.Equals(System.Windows.Forms.Control.DefaultForeColor))
			{
				sb.Append(String.Format("color:{0};", Util.ValuesConverter.ToCSSString(this.ForeColor)));
				this._browserSource.ForeColor = this.ForeColor;
			}
			// With only defaults set, the CSS is an empty string, which clears any earlier body
			// style in all three browsers.
			String sz = sb.Length > 0 ? String.Format("body {{{0}}}", sb.ToString()) : "";
			this._designBrowser.AppearanceCSS = sz;
			this._browserSource.AppearanceCSS = sz;
			this._previewBrowser.AppearanceCSS = sz;
		}
		#endregion Event handling

		#region Properties

		#region Internal properties
		/// <summary>
		/// Gets the value indicating if the control is currently in design mode.
		/// </summary>
		internal bool DesignMode
		{
			get
			{
				return base.DesignMode;
			}
		}

		/// <summary>
		/// Gets / sets the innerXhtmlType property value.
		/// </summary>
		internal XhtmlType XhtmlType
		{
			get
			{
				return this._xhtmlType;
			}
			set
			{
				// Setting the same value does nothing. Before a document has been loaded, only the
				// field changes and no correction runs.
				if (value != this._xhtmlType)
				{
					XhtmlType oldVal = this._xhtmlType;
					this._xhtmlType = value;
					if (this._loaded && this.XMLValidator != null)
					{
						//Cancel schema for sourceDocument validation
						this.XMLValidator.ResetSchema();

						if (this.Document != null && this.Document.DocumentElement != null)
						{

							// Joins a transaction the caller already opened instead of nesting
							// one, so the caller keeps control of commit and rollback.
							bool hasOpenTransaction = HasOpenTransaction();
							try
							{
								if (!hasOpenTransaction)
									this.BeginTransaction(Internal.StringResources.sTransactionApplyFormatting);

								//If the source does not match,
								//try to fix it as close as possible to real html
								this.XMLValidator.CorrectAttributes(this.Document, false, this._xhtmlType == XhtmlType.Strict);
								if (this._xhtmlType == XhtmlType.Compatible)
									this.XMLValidator.CheckNode(this.Document.DocumentElement);

								if (!hasOpenTransaction)
									this.CommitTransaction();
							}
							catch
							{
								if (!hasOpenTransaction)
									this.RollbackTransaction();
								this._xhtmlType = oldVal;
								//Cancel schema for sourceDocument validation
								this.XMLValidator.ResetSchema();
								throw;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets / sets value indicating that control should detect xhtmlType during load.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal bool AutoDetectXhtmlType
		{
			get
			{
				return this._xhtmlAutoDetect;
			}
			set
			{
				this._xhtmlAutoDetect = value;
			}
		}

		/// <summary>
		/// Gets / sets the applicationName property value.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal string ApplicationName
		{
			get
			{
				// Falls back to a fixed name when no name is set; it is used as the message box
				// caption.
				return this._applicationName ?? "VelteNor Editor";
			}
			set
			{
				this._applicationName = value;
			}
		}

		/// <summary>
		/// Gets / sets the root path for the project.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(""), C1Category(typeof(Strings), "Behavior")]
		[C1Description(typeof(Strings), "NormeRel.ProjectPath", "Root path for the project.")]
		internal string ProjectPath
		{
			get { return this._schemaPath; }
			// A separator is appended to the project path when it is missing.
			set { this._schemaPath = Internal.Common.AddBackSlashIfNeeded(value); }
		}

		/// <summary>
		/// Gets / sets the mediaPath property value.
		/// </summary>
		[Browsable(true)]		
		[DefaultValue(""), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]        
		internal string MediaPath
		{
			get
			{
				return this._mediaPath;
			}
			set
			{
				this._mediaPath = Internal.Common.AddBackSlashIfNeeded(value);
			}
		}

		/// <summary>
		/// Gets editing glyphs settings.
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal EditingGlyphSupport Glyphs
		{
			get
			{
				return this._editingGlyphs;
			}
		}
		#endregion
		#region Reviewed

		/// <summary>
		/// Return <see cref="History"/> instance dependent from current <see cref="Mode"/>.
		/// </summary>
		/// <value>History instance dependent from current <see cref="Mode"/>.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Internal.History History
		{
			get
			{
				// Each mode has its own undo history, so Undo and Redo affect only the mode that
				// is active.
				switch (this._tabsSupport.Mode)
				{
					case EditorMode.Design:
						return this._historyDesign;
					case EditorMode.Source:
						return this._historySource;
					case EditorMode.Preview:
					default:
						return this._historyDefault;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal C1.Win.NormeRel.UICustomization.CustomDialogs StandardDialogs
		{
			get
			{
				return this._customStandardDialogs;
			}
		}

		/// <summary>
		/// Gets Design mode browser control instance.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal C1.Win.NormeRel.Internal.C1WebBrowserBase Design
		{
			get
			{
				return this._designBrowser;
			}
		}

		/// <summary>
		/// Gets SplitContainer instance for source mode.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal SplitContainer SourceContainer
		{
			get
			{
				return this._sourceContainer;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal ValidateErrorGrid ValidateErrorGrid
		{
			get
			{
				return this._validateErrorGrid;
			}
		}

		/// <summary>
		/// Gets Source mode browser control instance.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal C1.Win.NormeRel.Internal.SourceEditor Source
		{
			get
			{
				return this._browserSource;
			}
		}

		/// <summary>
		/// Gets Preview mode browser control instance.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal C1.Win.NormeRel.Internal.C1WebBrowserBase Preview
		{
			get
			{
				return this._previewBrowser;
			}
		}

		/// <summary>
		/// Gets <see cref="HistoryDesign"/> instance related with Design mode.
		/// </summary>
		/// <value>HistoryDesign instance.</value>
		internal Internal.History HistoryDesign
		{
			get
			{
				return this._historyDesign;
			}
		}

		/// <summary>
		/// Gets the current document path.
		/// Path is terminated by a directory separator character.
		/// </summary>
		/// <value>The document path.</value>
		internal string DocPath
		{
			get
			{
				// Falls back to the executable's directory when the base URI is not a local file;
				// the result always ends with a separator.
				return Internal.Common.AddBackSlashIfNeeded(_baseUri != null && _baseUri.IsFile ? _baseUri.LocalPath : Path.GetDirectoryName(Application.ExecutablePath));
			}
		}
		/// <summary>
		/// Gets HTMLDocument instance.
		/// </summary>
		/// <value>HTMLDocument instance.</value>
		internal Internal.HTML.IHTMLDocument2 HtmlDocument
		{
			get
			{
				return this._designBrowser.Document;
			}
		}

		internal string FileName
		{
			get
			{
				return _fileName;
			}
		}


		/// <summary>
		/// Gets behaviors to be used in table processing.
		/// </summary>
		internal Internal.HTMLTableBehaviours TableBehaviours
		{
			get { return this._mshtmlTableBehaviours; }
		}

		internal string DesignCSS
		{
			get
			{
				return this._designCSS;
			}
		}

		internal string PreviewCSS
		{
			get
			{
				return this._previewCSS;
			}
		}

		internal NormeRel.XmlSelectionKeeper SelectionKeeper
		{
			get
			{
				return this._selectionKeeper;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether save files in UTF-8 encoding without byte order mark (BOM).
		/// </summary>
		/// <value>
		/// <strong>True</strong> - save files in UTF-8 encoding without byte order mark (BOM). <br/>
		/// <strong>False</strong> - save files in UTF-8 encoding with byte order mark (BOM).
		/// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false), Browsable(false)]
		internal bool SaveWithoutBOM
		{
			get
			{
				return this._saveWithoutBOM;
			}
			set
			{
				this._saveWithoutBOM = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal Internal.CommentSupport CommentSupport
		{
			get
			{
				return this._commentCommand;
			}
		}
		#endregion Reviewed
		#endregion Properties

		#region Document extenders

		internal static XmlDocument LoadHtmlFileToXmlDocument(string fileName)
		{
			return NormeRel.LoadHtmlFileToXmlDocument(fileName, null);
		}

		internal static XmlDocument LoadHtmlFileToXmlDocument(string fileName, string customization)
		{
			return NormeRel.LoadHtmlFileToXmlDocument(fileName, customization, true);
		}

		/// <summary>
		/// Builds a whitespace-preserving document with no XML resolver, so external DTDs and
		/// entities are never fetched. Extra whitespace is removed during loading. Throws
		/// FileNotFoundException when the file is missing.
		/// </summary>
		internal static XmlDocument LoadHtmlFileToXmlDocument(string fileName, string customization, bool strict)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException(Internal.StringResources.sExceptionFileNotFound, fileName);

			XmlValidator validator;
			XmlDocument doc;
			string data;
			using (StreamReader reader = new StreamReader(fileName, XHTMLUtils.GetEncoding(fileName)))
				data = reader.ReadToEnd();
			// A fresh validator per call keeps customizations from leaking between documents.
			validator = new XmlValidator("");
			if (!string.IsNullOrEmpty(customization))
				validator.LoadCustomization(customization, false);
			doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			doc.XmlResolver = null;
			validator.LoadXmlDocument(doc, data, true, false, ConvertExtraWhitespacesMode.Remove, strict);
			return doc;
		}

		internal static void CheckAndFixXmlDocument(XmlDocument document, string customization)
		{
			NormeRel.CheckAndFixXmlDocument(document, customization, true);
		}

		internal static void CheckAndFixXmlDocument(XmlDocument document, string customization, bool strict)
		{
			XmlValidator validator;
			validator = new XmlValidator("");
			if (!string.IsNullOrEmpty(customization))
				validator.LoadCustomization(customization, strict);
			validator.CheckNode(document.DocumentElement, true, strict);
		}

		/// <summary>
		/// Binary search requires StandardElements to stay sorted by the same comparer; an unsorted
		/// list gives wrong answers without any error.
		/// </summary>
		internal static bool IsStandardXHTMLElement(string name)
		{
			return Internal.Common.StandardElements.BinarySearch(name) >= 0;
		}
		#endregion Document extenders; continue...

		#region Internal methods
		internal void LockSelectionChanged()
		{
			this._selectionChangeLocked = true;
		}
		/// <summary>
		/// Raises one selection-changed notification only if the lock was actually set, so calling
		/// it without a matching lock fires nothing.
		/// </summary>
		internal void UnlockSelectionChanged()
		{
			if (this._selectionChangeLocked)
			{
				this._selectionChangeLocked = false;
				this.OnHTMLSelectionChanged(this, new HtmlEventEventArgs(null, HtmlEventTypes.SelectionChange));
			}
		}
		internal void Lock()
		{
			this._documentKeeper.Lock();
		}
		internal void Unlock()
		{
			this._documentKeeper.Unlock();
		}

		internal XmlValidator XMLValidator
		{
			get
			{
				return this.m_xmlValidator;
			}
		}

		/// <summary>Preprocess clipboard contents on paste editable AE.</summary>
		/// <returns><c>true</c> if paste more context can not be completed.</returns>
		internal bool PreProcessClipboardPaste()
		{
			//Some html in editable AE will completed paste incorrectly without our additinal corrections.
			//Try load presentation if is exists to select HTML contents area.
			if (!this._clipboardSelectionKeeper.LoadClipboard())
				return false;
			//If target selection was <a class="media" for example but contents has block AE,
			//lets extent selection to select entire hyperlink AE.
			if (this._clipboardSelectionKeeper.ExtendSelectionFromMediaToAnchor())
				return false;
			//if source or target selection belongs to custom tag, let's correctly paste custom tag
			return this._clipboardSelectionKeeper.PasteCustomTags();
		}

		internal void RaiseOnChanged(DocumentChangedEventArgs e)
		{
			this.OnChanged(this, e);
		}

		internal void RaiseOnSelectionChanged(EventArgs e)
		{
			this.OnSelectionChanged(e);
		}

		internal void ReloadSelection()
		{
			this._selectionChanger.Reload(this._selectionContainer, this.GetSelectionRanges());
		}

		internal DialogResult ShowMessageBox(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return this.ShowMessageBox(null, text, buttons, icon);
		}

		/// <summary>
		/// A custom message box provider takes precedence; the caption is always ApplicationName.
		/// </summary>
		internal DialogResult ShowMessageBox(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			if (this._messageBox.MessageBox != null)
				return this._messageBox.MessageBox.Show(owner, text, this.ApplicationName, buttons, icon);
			return MessageBox.Show(owner, text, this.ApplicationName, buttons, icon);
		}

		/// <summary>
		/// Lazily creates the error markup on first use and always clears old markers. A null or
		/// empty list collapses the error panel instead of showing an empty grid.
		/// </summary>
		internal void ShowValidateErrors(List<ValidateError> errors)
		{
			if (this._sourceDocument == null)
				this.InitValidateErrorMarkup();
			if (this._sourceDocument != null)
				this._sourceDocument.ClearAll();
			if (errors != null && errors.Count > 0)
			{
				this.SourceContainer.Panel2Collapsed = false;
				this._validateErrorGrid.Fill(errors);
				if (this._sourceDocument != null)
					this._sourceDocument.SetMarkers(errors);
			}
			else
				this.SourceContainer.Panel2Collapsed = true;
		}

		/// <summary>
		/// Reads the whole stream from position 0 whatever its current position, so the stream must
		/// be seekable and report its Length. The text is decoded by StreamReader's default
		/// encoding detection and always loaded with autoFix on.
		/// </summary>
		internal bool LoadDocument(System.IO.Stream stream, Uri baseUri, Internal.DocumentFormat format)
		{
			string xml = "";
			byte[] sourceBuffer = new byte[stream.Length];
			stream.Seek(0, SeekOrigin.Begin);
			// A single Read call is relied on to fill the buffer; its return count is not checked.
			stream.Read(sourceBuffer, 0, sourceBuffer.Length);

			using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(sourceBuffer, false))
			{
				using (StreamReader reader = new StreamReader(memoryStream))
				{
					xml = reader.ReadToEnd();
				}
			}

			return this.LoadDocument(xml, baseUri, true, format);
		}

		/// <summary>
		/// Resets dirty flag, file name and base URI before loading, so a failed load still leaves
		/// them cleared; with no uri the base becomes the executable's directory. RTF input is
		/// converted to XHTML and skips type auto-detection.
		/// </summary>
		internal bool LoadDocument(string xml, Uri uri, bool autoFix, Internal.DocumentFormat format)
		{
			this._isDirty = false;
			this._fileName = null;
			this._baseUri = uri ?? Internal.Common.ConvertPathToUri(Path.GetDirectoryName(Application.ExecutablePath), null);
			if (format == Internal.DocumentFormat.RTF)
			{
				xml = C1.Win.NormeRel.Internal.RtfConverter.ConvertToXHTML(xml);
			}
			else if (this._xhtmlAutoDetect)
				this.XhtmlType = Internal.Common.DetectXhtmlType(xml, this._xhtmlType);

			// Everything after this runs only on a successful load; on failure the browsers, CSS
			// and glyphs keep their previous state and false is returned.
			bool ret = this._documentKeeper.Load(xml, autoFix, this._strictXHTML);
			if (ret)
			{
				this._tabsSupport.Uri = this._baseUri;
				this._designBrowser.ResetFlags();
				this._tabsSupport.LoadData(this.Mode);
				this.RestrictMaxLength();
				this.RefreshCSS();
				if (this._reselectElementOnLoad)
					this.CorrectCursor();
				this._editingGlyphs.LoadBrowser(this._designBrowser);
				// Marks the control as loaded, which lets later XhtmlType changes re-correct the
				// current document instead of only storing the value.
				this._loaded = true;
				this._idleTimerModify = null;
			}
			return ret;
		}

		/// <summary>
		/// The dirty flag is cleared and the file name remembered only when the save succeeds. The
		/// encoding returned by Save is not used.
		/// </summary>
		internal bool SaveDocument(string fileName, Internal.DocumentFormat format)
		{
			Encoding enc = null;
			bool ret = _tabsSupport.Save<string>(fileName, _strictXHTML, out enc, format);
			if (ret)
			{
				_isDirty = false;
				_fileName = fileName;
			}
			return ret;
		}

		/// <summary>
		/// Saving to a stream clears the dirty flag but leaves the remembered file name unchanged.
		/// </summary>
		internal bool SaveDocument(System.IO.Stream stream, Internal.DocumentFormat format)
		{
			Encoding enc = null;
			bool ret = _tabsSupport.Save<System.IO.Stream>(stream, _strictXHTML, out enc, format);
			if (ret)
				_isDirty = false;
			return ret;
		}

		internal void RefreshAllDesignCSS()
		{
			HeadTagContentReplacer replacer = new NormeRel.HeadTagContentReplacer(this);
			replacer.Execute();
		}

		#endregion Internal methods

		#region Document extenders; continue...

		internal bool LoadXml(string fileName, bool autoFix)
		{
			return this.LoadDocument(fileName, autoFix, Internal.DocumentFormat.XHTML);
		}

		/// <summary>
		/// Relative paths are resolved against the executable's location, not the current
		/// directory. The file name is stored only after a successful load.
		/// </summary>
		internal bool LoadDocument(string fileName, bool autoFix, Internal.DocumentFormat format)
		{
			if (Internal.Common.IsRelativePath(fileName))
				fileName = C1.Win.Xhtml.Common.MakeAbsolutePath(Application.ExecutablePath, false, fileName);
			string xml;
			using (StreamReader reader = new StreamReader(fileName, XHTMLUtils.GetEncoding(fileName)))
				xml = reader.ReadToEnd();
			// Cleared before loading because the inner LoadDocument also clears it; it is restored
			// only when the load succeeds.
			this._fileName = null;
			string dir = Path.GetDirectoryName(fileName);
			bool result = this.LoadDocument(xml, Internal.Common.ConvertPathToUri(dir, null), autoFix, format);
			if (result)
				_fileName = fileName;
			return result;
		}
		#endregion Document extenders
	}
}
