/*
 * Exposes the public properties and document API of the partial NormeRel user control; most
 * members forward to collaborators such as modeSwitcher, errorGrid, xhtmlConverter and
 * selectionState, or read and write private fields that other parts of the class share. Loading
 * and saving go through LoadDocument, SaveDocument and modeSwitcher, with a DocumentFormat value
 * choosing XML or RTF. Code edits are wrapped by BeginTransaction and ended by CommitTransaction
 * or RollbackTransaction, which restore the browser and status bar that BeginTransaction suspends.
 * Many members branch on Mode: Design and Preview work through browser documents, and Source works
 * through the Source editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.UICustomization;
using C1.Win.Localization;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// Represents a Web page editor for HTML and XHTML content.
	/// </summary>
 	public partial class NormeRel : System.Windows.Forms.UserControl, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.ISupportInitialize
	{
		#region Properties

		#region Overridden Properties

		#region Hidden properties

		/// <summary>
		/// Hidden from the designer, the property grid and IntelliSense. Reading passes through to
		/// the base control, but any assignment throws NotSupportedException, so neither code nor
		/// serialized designer output may set it.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override ImageLayout BackgroundImageLayout
		{
			get { return base.BackgroundImageLayout; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Same pattern as BackgroundImageLayout: the cursor can be read, but setting it throws.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override Cursor Cursor
		{
			get { return base.Cursor; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Declared without new or override, so it hides the inherited member. Only code holding a
		/// NormeRel reference reaches this throwing setter; a Control reference still uses the base
		/// property.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool UseWaitCursor
		{
			get { return base.UseWaitCursor; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// The empty accessors discard every handler, so subscribing through a NormeRel reference
		/// has no effect. The base event is still reachable through a Control reference.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler BackgroundImageChanged
		{
			add { }
			remove { }
		}

		/// <summary>
		/// Same empty add/remove pattern as BackgroundImageChanged.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler BackgroundImageLayoutChanged
		{
			add { }
			remove { }
		}

		/// <summary>
		/// Same empty add/remove pattern; handlers added here are never called.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler MouseHover
		{
			add { }
			remove { }
		}

		/// <summary>
		/// Same empty add/remove pattern; handlers added here are never called.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler MouseCaptureChanged
		{
			add { }
			remove { }
		}
		#endregion

		/// <summary>
		/// Redeclared with new so it can carry designer attributes and a Fixed3D default. Get and
		/// set go straight to the base UserControl.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(BorderStyle.Fixed3D),
		C1Category(typeof(Strings), "Appearance"), 
		C1Description(typeof(Strings), "NormeRel.BorderStyle", "Indicates whether the editor should have a border.")
		]
		public new BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set { base.BorderStyle = value; }
		}

		#endregion

		#region Design-time and Code properties

		[
		Browsable(false),
		C1Category(typeof(Strings), "Behavior"), 
		C1Description(typeof(Strings), "NormeRel.Mode", "Defines current editor view and behavior."),
		DefaultValue(EditorMode.Design),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public EditorMode Mode
		{
			get { return modeSwitcher.GetMode(); }
			set
			{
				// Reads the mode before and after SetMode, so ModeChanged fires only when the
				// switcher actually changed mode. Repeating the current mode, or a request the
				// switcher does not carry out, raises nothing.
				EditorMode prevMode = modeSwitcher.GetMode();
				modeSwitcher.SetMode(value);
				if(modeSwitcher.GetMode() != prevMode)
					OnModeChanged(System.EventArgs.Empty);
				// The cached range and dialog are cleared on every assignment, even when the mode
				// stayed the same, so nothing built against the previous view is reused.
				currentRange = null;
				currentDialog = null;
			}
		}

		[
		Browsable(true),
		C1Category(typeof(Strings), "Behavior"), 
		C1Description(typeof(Strings), "NormeRel.WordWrap", "Indicates whether the editor automatically wraps words to the beginning of the next line when necessary in the Source mode."),
		DefaultValue(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool WordWrap
		{
			// Inverts the switcher's flag: true means word wrap is not disabled.
			get { return !modeSwitcher.IsEditorDisableWordWrap(); }
			set { modeSwitcher.DisableWordWrap(!value); }
		}

		#region Focused property
		
		/// <summary>
		/// Reports focus for the view that matches Mode rather than for the UserControl itself. A
		/// Mode value outside the three cases gives false.
		/// </summary>
		public override bool Focused
		{
			get
			{
				switch (Mode)
				{
					case EditorMode.Design:
						return Design.Focused;
					case EditorMode.Source:
						return Source.Focused;
					case EditorMode.Preview:
						return Preview.Focused;
				}
				return false;
			}
		}
		#endregion

		[
		Browsable(true),
		C1Category(typeof(Strings), "Behavior"), 
		C1Description(typeof(Strings), "NormeRel.AcceptsTab", "Gets or sets a value indicating whether pressing the TAB key in a control types a TAB character in the editor instead of moving the focus to the next control in the tab order."),
		DefaultValue(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool AcceptsTab
		{
			// The value is kept in the isRefreshEnabled field; this property has no other effect.
			get { return isRefreshEnabled; }
			set { isRefreshEnabled = value; }
		}

		[
		Browsable(true),
		C1Category(typeof(Strings), "Behavior"), 
		C1Description(typeof(Strings), "NormeRel.AllowDrop", "Gets or sets a value indicating whether the editor can accept data that the user drags onto it."),
		DefaultValue(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public override bool AllowDrop
		{
			// The value is kept in isToolbarVisible and copied to the design and source browsers;
			// each browser is updated only when it is not null.
			get { return isToolbarVisible; }
			set
			{
				isToolbarVisible = value; 

				if(designBrowser!=null)
					designBrowser.AllowDrop = isToolbarVisible; 

				if(browserSource!=null)
					browserSource.AllowDrop = isToolbarVisible; 
			}
		}

		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				// At design time the base value is returned, so the designer sees the menu that
				// was actually assigned.
				if (DesignMode)
					return base.ContextMenuStrip;
				// At run time the built-in editorContextMenu is returned unless isSaving shows
				// that some other menu was assigned.
				if (!isSaving)
					return editorContextMenu;
				return base.ContextMenuStrip;
			}
			set
			{
				// Assigning editorContextMenu clears isSaving and leaves the base property
				// untouched. Any other value, null included, sets isSaving and is stored on the
				// base control, so the getter then returns it.
				isSaving = (value == editorContextMenu) ? false : true;
				if (isSaving)
					base.ContextMenuStrip = value;
			}
		}
		
		/// <summary>
		/// Gets or sets name of a document that is created by default.
		/// </summary>
		[
		Browsable(true),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.DefaultTitle", "Gets or sets a string (followed by a number) used for the 'title' attribute of the loaded document if that attribute is not specified."),
		DefaultValue("Document Title"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public string DefaultTitle
		{
			get { return defaultTitle; }
			// Only a different string resets initPhase to 1; assigning the same title leaves the
			// initialization state alone.
			set { if(defaultTitle != value) { defaultTitle = value; initPhase = 1; } }
		}

		[
		Browsable(true),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.ReadOnly", "Gets or sets a value indicating whether content in the editor is read-only."),
		DefaultValue(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool ReadOnly
		{
			// The value is kept in the isLoading field.
			get { return isLoading; }
			set
			{
				// On a change, the new flag is copied to the design, source and preview browsers.
				if(isLoading != value)
				{
					isLoading = value; 

						designBrowser.ReadOnly = isLoading; 

						browserSource.ReadOnly = isLoading; 
						previewBrowser.ReadOnly = isLoading; 
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the XmlDocument should be converted to UTF8 on its Body.InnerXml property.
		/// </summary>
		internal bool ConvertToUTF8
		{
			// Backed by focusEnabled, the same field SaveXml passes to modeSwitcher.SaveDocument.
			get {return focusEnabled;}
			set {focusEnabled = value;}
		}

		[
		Browsable(false),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.Document", "Gets or sets the XML document bound to the NormeRel."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public XmlDocument Document
		{
			// The document comes from errorGrid, not from a field of this class. A null assignment
			// is ignored; any other value goes to SetDocument.
			get {return errorGrid.GetDocument();}
			set 
			{
				if(value != null) {SetDocument(value);}
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Uri BaseUri
		{
			get { return baseUri; }
		}

		/// <summary>
		/// The default markup titles the document with DefaultTitle followed by 1, the format
		/// described for DefaultTitle.
		/// </summary>
		[
		Browsable(true),
		C1Category(typeof(Strings), "Appearance"), 
		C1Description(typeof(Strings), "NormeRel.Xml", "Gets or sets the current XML content of the editor."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n  <head>\r\n    <title>Document Title 1</title>\r\n    <meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n  </head>\r\n  <body>\r\n    <p>&nbsp;</p>\r\n  </body>\r\n</html>"),
		Bindable(true),
		Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof (UITypeEditor))
		]
		public string Xml
		{
			get
			{
				// Serializes the document on every read. SaveXml also clears isDesignLoaded, so
				// reading Xml makes IsDirty false, and a failed save returns null.
				return SaveXml();
			}
			set
			{
				// Before isReady is set, the value is only parked in statusText and nothing is
				// loaded.
				if(isReady)
				{
					// IsDirty is captured first because the Xml getter in the next comparison
					// calls SaveXml, which clears the dirty flag.
					bool prevDirty = IsDirty;
					if(!string.Equals(value, Xml))
					{
						// searchText holds the last string this setter loaded. Assigning that same
						// string again to an unedited document skips the reload, even when the
						// serialized Xml differs from it. After edits, or before anything has been
						// loaded, the string is reloaded.
						if(searchText == null || prevDirty || !string.Equals(value, searchText))
						{
							// Loads with no base URI; the result of LoadXml is ignored, and
							// searchText is updated either way.
							LoadXml(value, null);
							searchText = value;
						}
					}
				}
				else
					statusText = value; 
			}
		}

		[
		Bindable(true),
		C1Category(typeof(Strings), "Appearance"), 
		C1Description(typeof(Strings), "NormeRel.Text", "Gets or sets the current text in the editor."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue("\u00A0"),
		Browsable(true),
		Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof (UITypeEditor))
		]
		public override string Text
		{
			get 
			{
				// Builds the text from the body only. With no body, the result is an empty string.
				XmlElement docElem = XhtmlDomHelpers.GetBody(Document); 
				if (docElem != null)
				{
					StringBuilder builder = new StringBuilder();
					BuildNodeText(builder, docElem);
					// Drops one trailing newline, so text built as "a\nb\n" is returned as "a\nb".
					if (builder.Length > 0 && builder[builder.Length-1] == '\n')
						builder.Remove(builder.Length-1, 1);
					return builder.ToString();
				}
				return string.Empty;
			}
			set
			{
				// Assignments are ignored while restoring, before the editor is ready, outside
				// Design mode, or when the value equals the current Text.
				if(isRestoring) 
					return; 

				if(!isReady)
					return;
				if(Mode != EditorMode.Design || string.Equals(value, Text))
					return;
				XmlDocument doc = Document; 
				XmlElement docElem = XhtmlDomHelpers.GetBody(doc); 
				if (docElem != null)
				{
					// CRLF is collapsed to LF first, so a Windows line break gives one line rather
					// than an extra empty one; a lone CR or LF still splits. For example,
					// "a\r\nb\rc" gives the lines a, b and c. A null or empty value gives a single
					// empty line.
					string[] lines = (string.IsNullOrEmpty(value) ? string.Empty : value.Replace("\r\n", "\n")).Split(new char[] { '\r', '\n' });
					
					// The whole body replacement runs as one transaction, so it can be undone or
					// rolled back as a unit.
					BeginTransaction(StringResources.SetWindowText); 
					try
					{
						// Children are removed from the last index down, so removing one child
						// never shifts the index of a child still to be removed.
						for (int i = docElem.ChildNodes.Count - 1; i >= 0; i--)
							docElem.RemoveChild(docElem.ChildNodes[i]);
						foreach (string s in lines)
						{
							// Each paragraph is created in the root element's namespace, so it
							// sits in the same XHTML namespace as the body instead of being an
							// unqualified element.
							XmlNode paragraph = doc.CreateElement("p", doc.DocumentElement.NamespaceURI); 
							// An empty line gets ComHelper.Space instead of empty text, so every
							// paragraph has content.
							paragraph.AppendChild(doc.CreateTextNode(!string.IsNullOrEmpty(s) ? s : ComHelper.Space)); 
							docElem.AppendChild(paragraph);  
						}
						CommitTransaction();
					} 
					catch
					{
						// Any failure rolls back the partial body rebuild, and the exception is
						// not rethrown to the caller.
						RollbackTransaction(); 
					}
				}
			}
		}

		[
		Browsable(false),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.IsDirty", "Returns true, if document is dirty; otherwise, False."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool IsDirty
		{
			get
			{
				// Returns isDesignLoaded, which SaveXml sets to false after a successful save.
				return isDesignLoaded;
			}
		}

		[
		Browsable(true),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.MaxLength", "Gets or sets the maximum number of characters the user can type or paste into the editor control."),
		DefaultValue(-1),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public int MaxLength
		{
			// The limit is kept in lastErrorIndex, with -1 as the default.
			get { return lastErrorIndex; }
			set
			{
				if(lastErrorIndex != value)
				{
					lastErrorIndex = value; 
					// A changed limit is applied at once. Outside design time the undo history is
					// then cleared, so changing MaxLength discards undo steps.
					RestrictMaxLength();
					if(!DesignMode)
						ClearHistory(); 
				}
			}
		}

		[
		Browsable(false),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.WebBrowser", "Returns the ActiveX WebBrowser for current Mode."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object WebBrowser
		{
			get 
			{
				// Returns the ActiveX host of the browser for the current mode, or null when
				// GetCurrentBrowser has none.
				C1WebBrowserBase browser = GetCurrentBrowser();
				if (browser == null)
				{
					return null;
				}
				return browser.AxHost; 
			}
		}
		#endregion

		#region Markup extensions

		[
		Browsable(true),
		C1Description(typeof(Strings), "NormeRel.EnableComments", "Indicates whether the editor turns Comments feature on or off."),
		DefaultValue(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool EnableComments
		{
			// Forwards to CommentSupport, which holds the setting.
			get { return CommentSupport.EnableComments; }
			set { CommentSupport.EnableComments = value;}
		}

		[
		Browsable(true),
		C1Description(typeof(Strings), "NormeRel.AllowAdHocTags", "Indicates whether the editor allows ad-hoc tags."),
		DefaultValue(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool AllowAdHocTags
		{
			// Maps straight onto the converter's AllowUnknownTags.
			get { return xhtmlConverter.AllowUnknownTags; }
			set 
			{
				xhtmlConverter.AllowUnknownTags = value; 
			}
		}

		[
		Browsable(true),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.XmlExtensions", "Contains information about custom elements and attributes that extend the standard XHTML DTD."),
		DefaultValue(""),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof (UITypeEditor))
		]
		public string XmlExtensions
		{
			// The text is kept in pendingText and handed to the converter on every set, even when
			// it is the same string.
			get { return pendingText; }
			set 
			{
				pendingText = value;
				xhtmlConverter.SetXmlExtensions(pendingText);
			}
		}
		#endregion

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public CustomDialogs CustomDialogs
		{
			// Returns the secondaryDialogs instance.
			get { return secondaryDialogs; }
		}

		[
		Browsable(true),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.KeyboardShortcutsEnabled", "Gets or sets a value indicating whether the editor processes shortcuts for basic editing operations."),
		DefaultValue(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool KeyboardShortcutsEnabled
		{
			// The setting is kept in the isInitialLoad field.
			get { return isInitialLoad; }
			set { isInitialLoad = value; }
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int SelectionStart
		{
			get
			{
				// Start and length both live in selectionState, the same object that Selection
				// returns.
				return selectionState.SelectionStart;
			}
			set
			{
				selectionState.SelectionStart = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int SelectionLength
		{
			get
			{
				return selectionState.SelectionLength;
			}
			set
			{
				selectionState.SelectionLength = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string SelectedText
		{
			get
			{
				// Selection is used as a C1TextRange here; the result is null rather than an empty
				// string when there is no range.
				C1TextRange range = Selection;
				if (range != null)
				{
					return range.Text;
				}
				return null;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Selection Selection
		{
			get
			{
				return selectionState;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool CanCut
		{
			get
			{
				switch (Mode)
				{
					case EditorMode.Design:
						// When the cut command is unavailable, cutting is still allowed if a
						// control element is selected. The COM element is released right after the
						// test.
						bool canCutDesign = Design.CanExecCommand("cut");
						if(!canCutDesign)
						{
							IHTMLElement element = ComHelper.GetSelectionControl(Design.Document);
							canCutDesign = (element!=null);
							if(element!=null)
								ComHelper.ReleaseComObject(element);
						}
						return canCutDesign;
					case EditorMode.Source:
						// Source mode asks the Source editor; Preview and any other mode give
						// false.
						return Source.CanCut;
				}
				return false;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool CanCopy
		{
			get
			{
				switch (Mode)
				{
					case EditorMode.Design:
						// Design mode also needs a non-empty selection, not just an enabled copy
						// command.
						return Design.CanExecCommand("copy") && !IsSelectionEmpty(Design.Document);
					case EditorMode.Source:
						return Source.CanCopy;
					case EditorMode.Preview:
						return false;
				}
				return false;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
        public bool CanPaste
        {
            get
            {
                // Any clipboard failure is swallowed and reported as false.
                try
                {
                    if (Mode == EditorMode.Preview)
                        return false;
                    DataObject data = new DataObject(Clipboard.GetDataObject());
                    if (data == null)
                        return false;
                    // File lists count as pasteable; the second argument is true only in Source
                    // mode.
                    if (DataObjectHasFiles(data, Mode == EditorMode.Source))
                        return true;
                    string[] formats = data.GetFormats();
                    foreach (string format in formats)
                    {
                        // Plain text, HTML and the two custom formats named here are accepted.
                        if ((Mode == EditorMode.Design || Mode == EditorMode.Source) &&
                            (format == DataFormats.Text || format == DataFormats.Html || format == "C1 D2HML" || format == "C1 D2HML Text"))
                            return true;
                    }
                }
                catch { }
                return false;
            }
        }

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
        public bool CanPasteAsText
        {
            get
            {
                // Any clipboard failure is swallowed and reported as false.
                try
                {
                    if (Mode == EditorMode.Preview)
                        return false;
                    DataObject data = new DataObject(Clipboard.GetDataObject());
                    if (data == null)
                        return false;
                    // Files are always checked with the second argument true, whatever the mode.
                    if (DataObjectHasFiles(data, true))
                        return true;
                    string[] formats = data.GetFormats();
                    foreach (string format in formats)
                    {
                        if (format == DataFormats.Text)
                            return true;
                        // This other custom format counts only in Design mode.
                        if (format == "GarsatiaDragDrop" && Mode == EditorMode.Design)
                            return true;
                    }
                }
                catch { }
                return false;
            }
        }
		#endregion

		#region Methods

		#region External CSS files support

		/// <summary>
		/// LoadDesignCSS loads a Cascade Style Sheet (CSS) for styling document in design mode.  
		/// </summary>
		/// <param name="fileName">File name of the style sheet(url). Note that if you specify relative url, it will
		/// resolve this url shifting relative to application root directory. For example, if url is "style.css", it 
		/// will resolve it to "AppRoot\style.css"</param>
		public void LoadDesignCSS(string fileName)
		{
			// An existing file path is converted by PathResolver.UnRemap against the executable
			// path. Keeping the name in cachedPath and clearing cachedProjectPath means only the
			// latest design CSS source is held. The CSS is applied to the design browser only when
			// isReady is set.
			if (ComHelper.IsExistingFilePath(fileName))
				fileName = PathResolver.UnRemap(Application.ExecutablePath, false, fileName);
			cachedPath = fileName; 
			cachedProjectPath = null; 
			if(isReady)
				SetCSSForBrowser(designBrowser, fileName, true, true); 
		}


		/// <summary>
		/// LoadDesignCSS loads a Cascade Style Sheet (CSS) for styling document in design mode.  
		/// </summary>
		/// <param name="stream">Stream containing style sheet</param>
		public void LoadDesignCSS(Stream stream)
		{
			// Reads the whole stylesheet into cachedProjectPath; disposing the StreamReader also
			// closes the passed stream. The last SetCSSForBrowser argument is false here and true
			// in the file-name overload.
			using (StreamReader sr = new StreamReader(stream))
				cachedProjectPath = sr.ReadToEnd(); 
			cachedPath = null; 
			if(isReady)
				SetCSSForBrowser(designBrowser, cachedProjectPath, true, false); 
		}

		/// <summary>
		/// LoadPreviewCSS loads a Cascade Style Sheet (CSS) for styling document in preview mode.  
		/// </summary>
		/// <param name="fileName">File name of the style sheet(url). Note that if you specify relative url, it will
		/// resolve this url shifting relative to application root directory. For example, if url is "style.css", it 
		/// will resolve it to "AppRoot\style.css"</param>
		public void LoadPreviewCSS(string fileName)
		{
			// Same path handling as LoadDesignCSS, stored in cachedMediaPath for the preview
			// browser.
			if (ComHelper.IsExistingFilePath(fileName))
				fileName = PathResolver.UnRemap(Application.ExecutablePath, false, fileName);
			cachedMediaPath = fileName; 
			if(isReady) 
				SetCSSForBrowser(previewBrowser, fileName, false, true); 
		}


		/// <summary>
		/// LoadPreviewCSS loads a Cascade Style Sheet (CSS) for styling document in preview mode.  
		/// </summary>
		/// <param name="stream">Stream containing style sheet</param>
		public void LoadPreviewCSS(Stream stream)
		{
			// Reads the whole stylesheet into cachedFileName and clears cachedMediaPath; disposing
			// the reader also closes the stream.
			using (StreamReader sr = new StreamReader(stream))
				cachedFileName = sr.ReadToEnd(); 
			cachedMediaPath = null; 
			if(isReady)
				SetCSSForBrowser(previewBrowser, cachedFileName, false, false); 
		}

		#endregion

		#region load/save document

		/// <summary>
		/// Loads XML from specified string
		/// </summary>
		/// <param name="xml">String containing xml.</param>
		/// <param name="baseUri">Base url used to resolve relative urls.</param>
		/// <returns>Returns true, if LoadXml is successful; otherwise, false.</returns>
		public bool LoadXml(string xml, Uri baseUri)
		{
			// Every Load overload goes through LoadDocument, with the DocumentFormat value
			// choosing XML or RTF parsing.
			return LoadDocument(xml, baseUri, true, DocumentFormat.Xml); 
		}

		/// <summary>
		/// Loads Xml from specified stream.
		/// </summary>
		/// <param name="stream">Stream containing xml</param>
		/// <param name="baseUri">Base url used to resolve relative urls.</param>
		/// <returns>Returns true, if LoadXml is successful; otherwise, false.</returns>
		public bool LoadXml(Stream stream, Uri baseUri)
		{
			return LoadDocument(stream, baseUri, DocumentFormat.Xml); 
		}

		/// <summary>
		/// Loads Xml from specified file.
		/// </summary>
		/// <param name="fileName">File to load Xml from</param>
		/// <returns>Returns true, if LoadXml is successful; otherwise, false.</returns>
		public bool LoadXml(string fileName)
		{
			return LoadDocument(fileName, true, DocumentFormat.Xml); 
		}

		/// <summary>
		/// Loads Rtf from specified stream.
		/// </summary>
		/// <param name="stream">Stream containing rtf</param>
		/// <param name="baseUri">Base url used to resolve relative urls.</param>
		/// <returns>Returns true, if LoadRtf is successful; otherwise, false.</returns>
		public bool LoadRtf(Stream stream, Uri baseUri)
		{
			return LoadDocument(stream, baseUri, DocumentFormat.Rtf); 
		}

		/// <summary>
		/// Loads Rtf from specified file.
		/// </summary>
		/// <param name="fileName">Rtf file to load</param>
		/// <returns>Returns true, if LoadRtf is successful; otherwise, false.</returns>
		public bool LoadRtf(string fileName)
		{
			return LoadDocument(fileName, true, DocumentFormat.Rtf); 
		}

		/// <summary>
		/// Saves xml to a specified file.
		/// </summary>
		/// <param name="fileName">Xml file to save document to.</param>
		/// <returns>Returns true, if SaveXml is successful; otherwise, false..</returns>
		public bool SaveXml(string fileName)
		{
			// Every Save overload that takes a target goes through SaveDocument with the matching
			// DocumentFormat.
			return SaveDocument(fileName, DocumentFormat.Xml);
		}

		/// <summary>
		/// Saves xml to specified stream.
		/// </summary>
		/// <param name="stream">Stream to save xml to.</param>
		/// <returns>Returns true, if SaveXml is successful; otherwise, false..</returns>
		public bool SaveXml(Stream stream)
		{
			return SaveDocument(stream, DocumentFormat.Xml);
		}

		/// <summary>
		/// Saves xml to a string.
		/// </summary>
		/// <returns>Returns string containing xml.</returns>
		public string SaveXml()
		{
			MemoryStream stream = new MemoryStream();
			Encoding encoding = null; 
			// Saves into memory; focusEnabled is the ConvertToUTF8 setting. If the switcher
			// reports failure, the result is null and the dirty flag is left as it was.
			if(!modeSwitcher.SaveDocument(stream, focusEnabled, out encoding, DocumentFormat.Xml))
				return null; 
			isDesignLoaded = false;  
			List<byte> arrBytes = new List<byte>(stream.ToArray()); 
			// A UTF-8 save starts with the three-byte byte-order mark. Those bytes are removed
			// before decoding, so the string does not begin with U+FEFF. Encodings are compared by
			// EncodingName.
			if (string.Equals(encoding.EncodingName, Encoding.UTF8.EncodingName))//remove preamble
			{
				arrBytes.RemoveRange(0, 3);
			}
			return encoding.GetString(arrBytes.ToArray()); 
		}

		/// <summary>
		/// Saves Rtf to specified file.
		/// </summary>
		/// <param name="fileName">File to save rtf to.</param>
		/// <returns>Returns true, if SaveRtf is successful; otherwise, false.</returns>
		public bool SaveRtf(string fileName)
		{
			return SaveDocument(fileName, DocumentFormat.Rtf);
		}

		/// <summary>
		/// Saves rtf to specified stream
		/// </summary>
		/// <param name="stream">Stream to save rtf to</param>
		/// <returns>Returns true, if SaveRtf is successful; otherwise, false.</returns>
		public bool SaveRtf(Stream stream)
		{
			return SaveDocument(stream, DocumentFormat.Rtf);
		}

		#endregion


		#region document manipulations

		public bool ValidateSource()
		{
			// Validation and repair are both delegated to modeSwitcher.
			return modeSwitcher.ValidateSource();
		}


		public void FixSource()
		{
			modeSwitcher.FixSource(); 
		}

		#endregion

		#region transactions

		/// <summary>
		/// Starts a transaction
		/// </summary>
		/// <param name="title">Specifies title of the unit of work undertook from the time
		/// <see cref="BeginTransaction"/> will be called to the time <see cref="CommitTransaction"/> or <see cref="RollbackTransaction"/>
		/// will be called. In the event of <see cref="NormeRel"/> is working in the Design mode, this title is used for the
		/// undo/redo domain. In the event of <see cref="NormeRel"/> is working in the Source mode - it is not supported.</param>
		public void BeginTransaction(string title)
		{
			// Records whether the editor had focus, so CommitTransaction can restore it, and
			// disables the current browser for the length of the transaction.
			isSourceView = Focused; 
			EnableCurrentBrowser(false); 
			
			try
			{
				statusBarBuilder.Suppress();
				editorCommands.BeginTransaction(title);
			}
			catch 
			{
				// If starting the transaction throws, the browser is enabled again and the
				// exception is swallowed, so callers such as the Text setter still go on to Commit
				// or Rollback.
				EnableCurrentBrowser(true); 
			}
		}

		/// <summary>
		/// Commits previously started transaction.
		/// </summary>
		public void CommitTransaction()
		{
			// The finally block enables the browser, resets the status bar, restores focus and
			// raises transactionCommitted even when the commit throws; the exception then still
			// propagates.
			try {editorCommands.CommitTransaction();} 
			finally
			{
				EnableCurrentBrowser(true); 
				statusBarBuilder.Reset();

				if (isSourceView)
					Focus();
				if (transactionCommitted != null)
					transactionCommitted(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Rollbacks changes of previously started transaction.
		/// </summary>
		public void RollbackTransaction()
		{
			// Whether or not the rollback succeeds, the browser is enabled again and the selection
			// is reloaded from the restored document.
			try {editorCommands.RollbackTransaction();}
			finally
			{
				EnableCurrentBrowser(true);
				ReloadSelection(false); 
			}
		}

		#endregion


		/// <summary>
		/// Hides Control.Focus. OnBeforeFocus sets isDocumentOpen before the base control takes
		/// focus, and then the view for the current mode is focused. The return value is the base
		/// control's result, not the child view's.
		/// </summary>
		public new bool Focus()
		{
			OnBeforeFocus(); 
			bool hasFocus = base.Focus(); 
			switch (Mode)
			{
				case EditorMode.Design:
					Design.Focus();
					break; 
				case EditorMode.Source:
					Source.Focus(); 
					break; 
			}
			return hasFocus;
		}

		/// <summary>
		/// Sets isDocumentOpen; OnAfterFocus clears it again.
		/// </summary>
		internal void OnBeforeFocus()
		{
			isDocumentOpen = true; 
		}

		internal void OnAfterFocus()
		{
			isDocumentOpen = false; 
		}

		/// <summary>
		/// Clears isBrowserReady after a search has run.
		/// </summary>
		internal void OnSearchExecuted()
		{
			isBrowserReady = false; 
		}

		public void ScrollIntoView()
		{
			// Source mode scrolls itself and leaves selection null, which is then passed to the
			// overload; Design and Preview pass their browser selection.
			IHTMLSelectionObject selection = null; 
			switch (Mode)
			{
				case EditorMode.Design:
					selection = Design.Document.selection as IHTMLSelectionObject; 
					break; 
				case EditorMode.Source:
					Source.ScrollIntoView(); 
					break; 
				case EditorMode.Preview:
					selection = Preview.Document.selection as IHTMLSelectionObject; 
					break; 
			}
			ScrollIntoView(selection); 
		}

		public bool CanShowDialog(C1.Win.NormeRel.DialogType type)
		{
			switch (type)
			{
				// A table needs Design mode, no definition term or comment around the caret, and
				// either no table or exactly one selected cell. For example, two selected cells
				// inside a table give false.
				case C1.Win.NormeRel.DialogType.NewTable:
					return Mode == EditorMode.Design  && 
                        !Selection.IsInsideDefinitionTerm &&
						!Selection.IsInsideComment &&
						(!Selection.IsInsideTable || Selection.IsSingleCellSelected);
				case C1.Win.NormeRel.DialogType.Image:
				case C1.Win.NormeRel.DialogType.FlashMovie:
					return Mode == EditorMode.Design  && 
						!Selection.IsInsideComment &&
						(!Selection.IsInsideTable || Selection.IsSingleCellSelected);
				case C1.Win.NormeRel.DialogType.Hyperlink:
				case C1.Win.NormeRel.DialogType.Bookmark:
					// Hyperlinks and bookmarks also need Selection.IsAnchorEnabled.
					return Mode == EditorMode.Design && Selection.IsAnchorEnabled;
				case C1.Win.NormeRel.DialogType.Find:
				case C1.Win.NormeRel.DialogType.Replace:
					return Mode != EditorMode.Preview;
				case C1.Win.NormeRel.DialogType.Format:
					return Mode == EditorMode.Design;
				case C1.Win.NormeRel.DialogType.PageSetup:
					return true;
			}
			return false;
		}

		public void ShowDialog(C1.Win.NormeRel.DialogType type)
		{
			// A dialog that CanShowDialog rejects is silently skipped.
			if (!CanShowDialog(type))
				return;
			switch (type)
			{
				case C1.Win.NormeRel.DialogType.NewTable:
					NewItem(DialogItems.InsertTable); 
					break;
				case C1.Win.NormeRel.DialogType.Image:
					ProcessItem(DialogItems.InsertImage); 
					break;
				case C1.Win.NormeRel.DialogType.FlashMovie:
					ProcessItem(DialogItems.InsertFlashMovie); 
					break;
				case C1.Win.NormeRel.DialogType.Hyperlink:
					ProcessItem(DialogItems.InsertHyperlink); 
					break;
				case C1.Win.NormeRel.DialogType.Bookmark:
					ProcessItem(DialogItems.InsertBookmark); 
					break;
				case C1.Win.NormeRel.DialogType.Find:
				case C1.Win.NormeRel.DialogType.Replace:
					// Find and Replace share one FindReplaceSupport, created on first use; the
					// flag picks which one is shown.
					if (findReplace == null)
						findReplace = new FindReplaceSupport(this); 
					findReplace.Show(type == C1.Win.NormeRel.DialogType.Find); 
					break;
				case C1.Win.NormeRel.DialogType.Format:
					// FormattingSupport is created on first use and reused afterwards.
					if (formattingService == null)
						formattingService = new FormattingSupport(this);
					formattingService.Show(); 
					break;
				case C1.Win.NormeRel.DialogType.PageSetup:
					PageSetup();
					break; 
			}
		}

		public void SelectAll()
		{
			// Source mode selects through its text editor; the other modes use SelectAllWeb.
			if (Mode == EditorMode.Source)
			{
				Source.SelectAll();
				return;
			} 
			SelectAllWeb(); 
		}

		public void Select(int start, int length)
		{
            // Source mode selects through its text editor; the other modes use SelectWeb.
            if (Mode == EditorMode.Source)
            {
                Source.Select(start, length);
                return;
            }
            SelectWeb(start, length);
		}

		public C1TextRange CreateRange()
		{
			C1TextRange range = new C1TextRange(this);
			range.AddSegment(new TextRangeStyler(this));
			// The XPath needs a prefix bound to the root element's namespace, because the XHTML
			// elements are namespaced and //body would not match them.
			XmlNamespaceManager nsm = new XmlNamespaceManager(Document.NameTable);
 			nsm.AddNamespace("xhtml", Document.DocumentElement.NamespaceURI);
			XmlNode docElem1 = this.Document.SelectSingleNode("//xhtml:body", nsm);
			// The new range spans the body element and is then normalized.
			range[0].SelectNode(docElem1); 
			range.Normalize();
			return range;
		}

		public C1TextRange CreateRange(int start, int length)
		{
			C1TextRange range = CreateRange(); 
			// Starts from the whole-body range, moves Start forward by start characters, collapses
			// End onto it, then extends End by length characters. For example, start 5 and length
			// 3 gives characters 5 to 8.
			range.Start.Move(MoveUnit.Character, start);
			range.End.MoveTo(range.Start);
			range.End.Move(MoveUnit.Character, length);
			return range;
		}

		public C1TextRange CreateRange(XmlNode node)
		{
			C1TextRange range = new C1TextRange(this);
			range.AddSegment(new TextRangeStyler(this));
			// Unlike the parameterless overload, this range is placed on the given node instead of
			// the body.
			range.MoveTo(node);
			return range;
		}

		public C1TextRange CreateRange(C1TextPointer start, C1TextPointer end)
		{
			C1TextRange range = new C1TextRange(this); 
			// The styler segment is built directly from the two pointers, with no normalization.
			range.AddSegment(new TextRangeStyler(this, start, end)); 
			return range;
		}

		public object GetActiveXInstance()
		{
			// Casts the browser control with as and returns its ActiveX host.
			return (GetBrowserControl() as C1WebBrowserBase).AxHost; 
		}

		public void Print()
		{
			// Source mode prints from its text editor; the other modes use PrintWeb.
			if (Mode == EditorMode.Source)
			{
				Source.Print();
				return;
			}
			PrintWeb(); 
		}

		public void Print(bool selectPrinter)
		{
			// The cast to string selects the overload whose second parameter is a string.
			Print(selectPrinter, (string)null);
		}

		#endregion

	}
}
