using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace C1.Win.NormeRel.UICustomization
{
	/// <summary>
	/// Base class for user defined HTML elements
	/// </summary>
	public abstract class XHTMLItemBase
	{
		#region Fields
		
		/// <summary>
		/// The Xml element that defines some element of the Xhtml source
		/// </summary>
		protected XmlNode _sourceNode;
		/// <summary>
		/// NormeRel object
		/// </summary>
		protected NormeRel _editor;
		/// <summary>
		/// Describes if the Apply button is visible on the editor dialog
		/// </summary>
		private bool _applyButtonVisible;
		/// <summary>
		/// Defines whether the dialog is editing mode or not
		/// </summary>
		private bool _editMode;
		/// <summary>
		/// The document name
		/// </summary>
		private string _documentName = string.Empty;
		/// <summary>
		/// Stores a snapshot of the item state
		/// </summary>
		private XHTMLItemBase _stateSnapshot;
		/// <summary>
		/// Describes whether an item has been changed or not
		/// </summary>
		private bool _changed;
		/// <summary>
		/// Style element of the elemet, e.g. word-spacing:0.5em;letter-spacing:1.2em;
		/// </summary>
		private string _style = "";
		#endregion
		#region Constructor
		/// <summary>
		/// Constructor of XHTMLItemBase
		/// </summary>
		internal XHTMLItemBase(NormeRel editor)
		{
			_editor = editor;
		}
		#endregion

		#region Events
		internal event EventHandler BeforeCompleteChanges;

		internal event EventHandler ItemPropertiesChanged;
		#endregion

		#region Event trigger
		/// <summary>
		/// Raise the <see cref="ItemPropertiesChanged"/> event.
		/// </summary>
		protected virtual void RaiseItemPropertiesChanged()
		{
			if (ItemPropertiesChanged != null)
			{
				ItemPropertiesChanged(this, EventArgs.Empty);
			}
		}


		#endregion
		#region Public members

		/// <summary>
		/// Style element of the elemet, e.g. word-spacing:0.5em;letter-spacing:1.2em;
		/// </summary>
		public string Style
		{
			get { return _style; }
			set { _style = value; }
		}
		#endregion

		#region Internal/Protected members
		/// <summary>
		/// Starts the procces of activating the toolstrip item editor
		/// </summary>
		/// <param name="sourceNode">The source node for the editing propuses</param>
		/// <param name="itemDialog">The toolbox item dialog</param>
		internal virtual void EditItem(XmlNode sourceNode, object itemDialog)
		{
			//Process the save data if the dialog returns ok
			this.BeforeCompleteChanged(sourceNode);
			// The snapshot is taken before the dialog runs, so HasPendingChanges compares the
			// dialog's edits against the node as it was read.
			if (RunItemDialog(itemDialog, true))
				this.ApplyChanges();
		}

		/// <summary>
		/// Starts the procces of activating the toolstrip item dialog
		/// </summary>
		/// <param name="itemDialog">The toolstrip item dialog</param>
		/// <returns>boolean value indicates if ok was elected on the dialog</returns>
		internal virtual bool InsertItem(object itemDialog)
		{
			//Process the save data if the dialog returns ok
			SetDefaults();
			bool result = RunItemDialog(itemDialog, false);
			if (result)
			{

				// Template creation, selection update and the BeforeCompleteChanges handlers all
				// run inside one transaction, so the insert is undone as a single step.
				_editor.BeginTransaction(LocalizedStrings.TransactionNewItem);


				try
				{
					// The template is built only after OK; cancelling the dialog leaves the
					// document untouched.
					_sourceNode = GetNodeTemplate();
					//Process the xhtml nodes to create the new source node
					BuildXml();
					C1TextRange sourceRange = _editor.GetSelectionRange();
					if (sourceRange != null)
					{
						// The element is written only when every segment of the selection is
						// valid; otherwise the transaction still commits with no new element
						// placed.
						if (sourceRange.IsEverySegmentValid)
						{
							sourceRange.SetXmlElement(_sourceNode as XmlElement);
						}
					}

					if (BeforeCompleteChanges != null)
					{
						BeforeCompleteChanges(this, EventArgs.Empty);
					}
					_editor.CommitTransaction();
					// Selection is set after the commit so it refers to the committed document
					// state.
					SetCustomSelection(sourceRange);
				}
				catch
				{
					// Any failure while building or inserting rolls the whole step back; the
					// exception is swallowed and the method still returns the dialog result.
					_editor.RollbackTransaction();
				}
			}
			return result;
		}
		/// <summary>
		/// Update this item code changes
		/// </summary>
		public virtual void ApplyChanges()
		{
			// In edit mode an unchanged item writes nothing, so no empty undo step is recorded;
			// insert mode always writes.
			if (IsEditMode && !HasPendingChanges)
				return;

			//Apply changes
			_editor.BeginTransaction(LocalizedStrings.TransactionChangeItem);
			try
			{
				BuildXml();
				if (BeforeCompleteChanges != null)
				{
					BeforeCompleteChanges(this, EventArgs.Empty);
				}
				_editor.CommitTransaction();
				// Reload re-reads the node after commit and takes a fresh snapshot, so an Apply
				// followed by OK does not count the same edits twice.
				this.Reload();
			}
			catch
			{
				_editor.RollbackTransaction();
			}
			// Raised even when the transaction was rolled back, so listeners are notified on
			// failure too.
			this.RaiseItemPropertiesChanged();
		}
		/// <summary>
		/// NormeRel object
		/// </summary>
		internal NormeRel Editor
		{
			get { return _editor; }
		}
		/// <summary>
		/// Describes if current item has changed
		/// </summary>
		internal bool HasPendingChanges
		{
			set { _changed = value; }
			get			
			{
				// The snapshot is a shallow MemberwiseClone, so value fields and strings compare
				// as they were, but shared reference fields such as collections are the same
				// objects in both.
				return _changed || !StateEqual(_stateSnapshot);
			}
		}
		/// <summary>
		/// The Xml element that defines some element of the Xhtml source
		/// </summary>
		public XmlNode Node
		{
			get { return _sourceNode; }
		}
		/// <summary>
		/// Parse an input source Xml element
		/// </summary>
		/// <param name="node">Xml element to parse</param>
		internal void BeforeCompleteChanged(XmlNode node)
		{
			_sourceNode = node;
			ParseSourceNode();
			// Taken after ParseSourceNode so the snapshot holds the values read from the node, not
			// defaults.
			_stateSnapshot = this.MemberwiseClone() as XHTMLItemBase;
			_changed = false;
		}
		/// <summary>
		/// Update internal data from <see cref="_sourceNode" />
		/// </summary>
		internal void Reload()
		{
			BeforeCompleteChanged(_sourceNode);
		}
		/// <summary>
		/// The document name
		/// </summary>
		public string DocumentName
		{
			set { _documentName = value; }
			get { return _documentName; }
		}

		/// <summary>
		/// Defines whether the dialog is editing mode or not
		/// </summary>
		public bool IsEditMode
		{
			get { return _editMode; }
		}
		/// <summary>
		/// Describes in the mode is editing if the Apply button is visible on the editor dialog
		/// </summary>
		public bool ApplyButtonVisible
		{
			get { return _applyButtonVisible; }
		}
		/// <summary>
		/// Convert a an html string value to a <see cref="HorizontalAlignment">HorizontalAlignment</see> enumeration
		/// </summary>
		/// <param name="value">The html string</param>
		/// <returns></returns>
		static public HorizontalAlignment StringToHAlign(string value)
		{
			// Matching is exact and case sensitive against the lower-case enum names, e.g. "left"
			// matches but "Left" gives Default. A null value throws.
			if (value.Equals(GetStringValue(HorizontalAlignment.Left)))
				return HorizontalAlignment.Left;
			if (value.Equals(GetStringValue(HorizontalAlignment.Center)))
				return HorizontalAlignment.Center;
			if (value.Equals(GetStringValue(HorizontalAlignment.Right)))
				return HorizontalAlignment.Right;
			return HorizontalAlignment.Default;
		}
		/// <summary>
		/// Convert a an html string value to a <see cref="VerticalAlignment">VerticalAlignment</see> enumeration
		/// </summary>
		/// <param name="value">The html string</param>
		/// <returns></returns>
		static public VerticalAlignment StringToVAlign(string value)
		{
			if (value.Equals(GetStringValue(VerticalAlignment.Top)))
				return VerticalAlignment.Top;
			if (value.Equals(GetStringValue(VerticalAlignment.Middle)))
				return VerticalAlignment.Middle;
			if (value.Equals(GetStringValue(VerticalAlignment.Bottom)))
				return VerticalAlignment.Bottom;
			return VerticalAlignment.Default;
		}
		
		/// <summary>
		/// Creates a XML element template for this item 
		/// </summary>
		/// <returns>XML element template</returns>
		protected virtual XmlNode GetNodeTemplate()
		{
			return null;
		}
		/// <summary>
		/// For internal editor use only. Selects the item range in the editor after clicking OK.
		/// </summary>
		/// <param name="range">range to select</param>
		protected virtual void SetCustomSelection(C1TextRange range)
		{
		}
		/// <summary>
		/// Reset the item values to defaults
		/// </summary>
		protected virtual void SetDefaults()
		{
		}
		/// <summary>
		/// Executes the XmlNode.SelectSingleNode(path) method, but passing a namespace resolver instance
		/// Includes the namespace of the node document in the XPath expression
		/// </summary>
		/// <param name="path">xpath expression</param>
		/// <returns>Resultset</returns>
		protected XmlNode SelectSingleNode(string path)
		{
			// The prefix "xhtml" is bound to the node's own namespace, so XPath passed in must use
			// "xhtml:" for element names.
			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(_sourceNode.OwnerDocument.NameTable);
			namespaceManager.AddNamespace("xhtml", _sourceNode.NamespaceURI);
			return _sourceNode.SelectSingleNode(path, namespaceManager);
		}
		/// <summary>
		/// Create an element node in the current xml document and node name space.
		/// </summary>
		/// <param name="tag">the element name</param>
		/// <returns>element node</returns>
		protected XmlNode CreateElement(string tag)
		{
			return _sourceNode.OwnerDocument.CreateElement(tag, _sourceNode.NamespaceURI);
		}
		/// <summary>
		/// Read the value of the html align attribute. 
		/// </summary>
		/// <param name="attrs">Xml node collection</param>
		/// <param name="target">HorizontalAlignment variable to store the value</param>
		protected void ReadHorAlignAttribute(XmlAttributeCollection attrs, ref HorizontalAlignment target)
		{
			XmlAttribute attr = attrs["align"];
			if (attr != null)
				target = StringToHAlign(attr.Value);
		}
		/// <summary>
		/// Read the value of the html valign attribute. 
		/// </summary>
		/// <param name="attrs">Xml node collection</param>
		/// <param name="target">VerticalAlignment variable to store the value</param>
		protected void ReadVertAlignAttribute(XmlAttributeCollection attrs, ref VerticalAlignment target)
		{
			XmlAttribute attr = attrs["valign"];
			if (attr != null)
				target = StringToVAlign(attr.Value);
		}
		/// <summary>
		/// Read the value of the html size attribute.
		/// </summary>
		/// <param name="attrs">Xml node collection</param>
		/// <param name="attrName">attribute name</param>
		/// <param name="useSize">Returns whether the size attribute is defined</param>
		/// <param name="sizeType">Returns whether the size attribute is provided in percents</param>
		/// <param name="sizeValue">Returns the value of the size attribute</param>
		protected void ReadSizeAttribute(XmlAttributeCollection attrs, string attrName, 
			ref bool useSize, ref SizeType sizeType, ref int sizeValue)
		{
			XmlAttribute attr = attrs[attrName];
			if (attr != null)
			{
				useSize = true;
				string val = attr.Value;
				// A value containing '%' is treated as percent and its last character is dropped,
				// e.g. "50%" gives Percent and 50, "120" gives Pixel and 120.
				sizeType = val.IndexOf('%') < 0 ? SizeType.Pixel : SizeType.Percent;
				try
				{
					sizeValue = Convert.ToInt32(sizeType == SizeType.Percent ? val.Substring(0, val.Length - 1) : val);
				}
				catch
				{
					// An unparsable number such as "auto" or "5px" turns the size off instead of
					// throwing, leaving sizeValue unchanged.
					useSize = false;
				}
			}
		}
		/// <summary>
		/// Add/remove an attribute to the source html element.
		/// </summary>
		/// <param name="attrName">attribute name</param>
		/// <param name="attrValue">attribute value</param>
		/// <param name="removeDefault">True if remove attribute, if false add input attribute to the source element</param>
		protected void WriteAttribute(string attrName, string attrValue, bool removeDefault)
		{
			//removes the attribute or create a new one with its value set
			if (removeDefault)
				_sourceNode.Attributes.RemoveNamedItem(attrName);
			else
			{
				XmlAttribute attr = _sourceNode.OwnerDocument.CreateAttribute(attrName);
				attr.Value = attrValue;
				_sourceNode.Attributes.SetNamedItem(attr);
			}
		}
		/// <summary>
		/// Analizes the source path turning relative paths into absolute ones and vice versa.
		/// Copies the img/href files to a folder that allows running browsers from local path and saves the new path to the
		/// source atribute
		/// </summary>
		/// <param name="src">img/href source path</param>
		protected string TryGetLocalPath(string src)
		{
			string strNewSrc = null;
			//the actual transformation
			try
			{
				// Without a document path there is no folder to copy into or resolve against, so
				// nothing is changed.
				if(_editor.DocumentTitleSource == null)
					return null;
				bool isWeb = FileUtility.IsHttpUrl(src);
				//make the file/url path complete
				string sourcePath = isWeb ? src : FileUtility.ResolveLocalPath(_editor.DocumentTitleSource, src);
				if(sourcePath == null)
					return null;
				//Check if the source path is relative to the actual files path
				string dir = Path.GetDirectoryName(_editor.DocumentTitleSource) + "\\";
				// Web sources are always offered for copy; local files only when outside the
				// project path, or the document folder when no project path is set.
				if (isWeb || !FileUtility.IsPathWithin(sourcePath, _editor.ProjectPath ?? dir))
				{
					//Check with the user whether need to copy the source file, if user agrees to save it
					//it will create the links directory, 
					//save the file at the links directory and set the link to that path
					if (Editor.MsgBox(string.Format(LocalizedStrings.ExternalMediaSourceMessage, sourcePath), 
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						using (SaveFileDialog dlg = new SaveFileDialog())
						{
							string dialogDir = _editor.ProjectRoot ?? dir;
							dlg.Filter = string.Format("*{0}|*{0}", Path.GetExtension(sourcePath));
							dlg.FileName = Path.GetFileName(sourcePath);
							dlg.InitialDirectory = dialogDir;
							if (dlg.ShowDialog() == DialogResult.OK)
							{
								if (isWeb)
								{
									using (FileCopyOperation downloader = new FileCopyOperation(
										sourcePath, dlg.FileName))
									{
										if(!downloader.DownloadFile())
											return null;
									}
								}
								else File.Copy(sourcePath, dlg.FileName, true);
							}
							else return null;
							// Reached only after the file has been copied or downloaded; the
							// relative path is computed against the document folder.
							strNewSrc = FileUtility.GetRelativeUri(dir, dlg.FileName);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any copy or download error is shown to the user and the method returns whatever
				// new path was set so far, usually null.
				Editor.MsgBox(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return strNewSrc;
		}
		/// <summary>
		/// Creates an anchor element for the current selection and collects the anchor nodes created on it
		/// </summary>
		/// <param name="nodes">list that receives the anchor nodes created on the selection</param>
		/// <returns>anchor element</returns>
		protected XmlNode GetAnchorNodeTemplate(List<XmlNode> nodes)
		{
			XmlNode anchorNode = null;
			nodes.Clear();
			EditorSelectionRange selection = _editor.GetEditorSelection();
			string content = string.Empty;
			if (selection != null && selection.IsValid && !selection.IsCollapsed &&
				!selection.IsHorizontalRule() && !selection.IsLineBreak())
			{
				content = selection.Html;
				AnchorNodeCollector collector = new AnchorNodeCollector();
				// Applying the "a" tag with a collector records the anchors the editor creates for
				// the selection; the first one becomes the item node.
				selection.ApplyStyleTag("a", null, collector);
				nodes.AddRange(collector.Nodes);
				anchorNode = nodes.Count > 0 ? nodes[0] : null;
			}
			// With no usable selection a detached anchor is created in the document's root
			// namespace, holding the selected markup if there was any.
			if (anchorNode == null)
			{
				XmlDocument doc = _editor.Document;
				string namespaceUri = doc.DocumentElement == null ? null : doc.DocumentElement.NamespaceURI;
				anchorNode = doc.CreateElement("a", namespaceUri);
				if (!string.IsNullOrEmpty(content))
					anchorNode.InnerXml = content;
			}
			return anchorNode;
		}
		/// <summary>
		/// Gets the string value of the enumeration corresponding to its name
		/// </summary>
		/// <param name="value">enumeration value</param>
		/// <returns></returns>
		static protected string GetStringValue(HorizontalAlignment value)
		{
			return value.ToString().ToLowerInvariant();
		}
		/// <summary>
		/// Gets the string value of the enumeration corresponding to its name
		/// </summary>
		/// <param name="value">enumeration value</param>
		/// <returns></returns>
		static protected string GetStringValue(VerticalAlignment value)
		{
			return value.ToString().ToLowerInvariant();
		}

		/// <summary>
		/// checks the value and applies the min restriction
		/// </summary>
		/// <param name="value">number value that cannot be less than minValue</param>
		/// <param name="minValue">the min allowed value</param>
		protected void CheckMinValue(ref int value, int minValue)
		{
			if (value < minValue)
				value = minValue;
		}
		/// <summary>
		/// Show the dialog and start the workflow for create new or edit an item
		/// </summary>
		/// <param name="itemDialog">The item dialog</param>
		/// <param name="isEditItemMode">boolean value: if true starts the dialog in edit mode</param>
		/// <returns>boolean value indicates if ok was elected on the dialog</returns>
		protected bool RunItemDialog(object itemDialog, bool isEditItemMode)
		{
			return RunItemDialog(itemDialog, isEditItemMode, isEditItemMode);
		}
		/// <summary>
		/// Show the dialog and start the workflow for create new or edit an item
		/// </summary>
		/// <param name="itemDialog">The item dialog</param>
		/// <param name="isEditItemMode">boolean value: if true starts the dialog in edit mode</param>
		/// <param name="applyButtonVisible">boolean value: if true shows the Apply button when the dialog is in edit mode</param>
		/// <returns>boolean value indicates if ok was elected on the dialog</returns>
		protected bool RunItemDialog(object itemDialog, bool isEditItemMode, bool applyButtonVisible)
		{
			if (itemDialog == null)
				return false;
			_editMode = isEditItemMode;
			// The Apply button is only ever shown in edit mode.
			_applyButtonVisible = isEditItemMode && applyButtonVisible;
			bool okPressed = false;
			// The dialog is matched by interface; the item is cast with "as", so a dialog paired
			// with the wrong item type receives null.
			if (itemDialog is IBookmarkItemDialog)
			{
				(itemDialog as IBookmarkItemDialog).BindData(this as XHTMLBookmarkItem);
				okPressed = (itemDialog as IBookmarkItemDialog).Show(_editor);
			}
			else if (itemDialog is IHyperlinkItemDialog)
			{
				(itemDialog as IHyperlinkItemDialog).BindData(this as XHTMLHyperlinkItem);
				okPressed = (itemDialog as IHyperlinkItemDialog).Show(_editor);
			}
			else if (itemDialog is ICellItemDialog)
			{
				(itemDialog as ICellItemDialog).BindData(this as XHTMLCellItem);
				okPressed = (itemDialog as ICellItemDialog).Show(_editor);
			}
			else if (itemDialog is IColumnItemDialog)
			{
				(itemDialog as IColumnItemDialog).BindData(this as XHTMLColumnItem);
				okPressed = (itemDialog as IColumnItemDialog).Show(_editor);
			}
			else if (itemDialog is IImageItemDialog)
			{
				(itemDialog as IImageItemDialog).BindData(this as XHTMLImageItem);
				okPressed = (itemDialog as IImageItemDialog).Show(_editor);
			}
			else if (itemDialog is IFlashMovieItemDialog)
			{
				(itemDialog as IFlashMovieItemDialog).BindData(this as XHTMLFlashMovieItem);
				okPressed = (itemDialog as IFlashMovieItemDialog).Show(_editor);
			}
			else if (itemDialog is IRowItemDialog)
			{
				(itemDialog as IRowItemDialog).BindData(this as XHTMLRowItem);
				okPressed = (itemDialog as IRowItemDialog).Show(_editor);
			}
			else if (itemDialog is ITableItemDialog)
			{
				(itemDialog as ITableItemDialog).BindData(this as XHTMLTableItem);
				okPressed = (itemDialog as ITableItemDialog).Show(_editor);
			}
			// Runs after the dialog closes, for every dialog type, including one that matched no
			// interface and returned false.
			ComHelper.MarkAsSnapshotSource(itemDialog as Control, this);
			return okPressed;
		}

		/// <summary>
		/// Get whether the item state is equals to other item state
		/// </summary>
		/// <remarks>Must be overrided by sub types if need to compare additional properties</remarks>
		/// <param name="item">item to compare state</param>
		/// <returns>true if state equals; otherswise return false.</returns>
		protected virtual bool StateEqual(XHTMLItemBase item)
		{
			// Subclasses call this first, so a style change alone already counts as a change.
			return Style == item.Style;
		}

		#endregion

		#region Private members
		/// <summary>
		/// Update internal properties from the specified source node
		/// </summary>
		protected virtual void ParseSourceNode()
		{
			if (_sourceNode != null && _sourceNode.Attributes != null)
				_style = DomHelper.GetAttrValue(_sourceNode.Attributes, "style", "");
		}
		/// <summary>
		/// Applies the changes of the properties stored in the object to the xml node
		/// </summary>
		protected virtual void BuildXml()
		{
			if (_sourceNode != null)
				DomHelper.SetAttrValue(_sourceNode, "style", _style);
		}
		#endregion

		/// <summary>
		/// Records the nodes inserted by ApplyStyleTag and makes no edits of its own.
		/// </summary>
		private class AnchorNodeCollector : IDocumentEditor
		{
			List<XmlNode> _NodeList;

			public List<XmlNode> Nodes
			{
				get { return _NodeList; }
			}

			public void Initialize()
			{
				_NodeList = new List<XmlNode>();
			}

			public void ApplyEdit(XmlNode sourceNode, ref EditContext context)
			{
			}

			public void InsertEdit(XmlNode sourceNode, EditContext context)
			{
				_NodeList.Add(sourceNode);
			}


			public void TryCommit(ref bool cancelProcess)
			{
			}

			public void Reset()
			{
			}
		}
	}

}
