/*
 * Edits and inserts XHTML elements such as bookmarks, hyperlinks, table parts, images and movies
 * through modal dialogs. Each item reads its properties from an XmlNode, shows a dialog bound to
 * itself, and writes the properties back inside an editor transaction. Editing runs LoadFromNode,
 * then RunItemDialog, then ApplyChanges. Insertion runs SetDefaults, the dialog, GetNodeTemplate
 * and BuildXml, then places the node at the current selection. A shallow snapshot taken at load
 * time lets an edit be skipped when nothing was changed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Presentation.Win.Xhtml;
using C1.Win.NormeRel.Internal;
using System.Collections.Generic;

namespace C1.Win.NormeRel.UICustomization
{
	///<summary>
	///	The base class for all XHTML elements.
	///</summary>
	public abstract class XHTMLItemBase 
	{	
		/// <summary>
		/// Get the XmlNode of XHTML’s element that will be edited in the dialog. 
		/// </summary>
		public XmlNode Node
		{ 
			get { return _sourceNode; }
		}

		/// <summary>
		/// Gets or sets custom style for the element.
		/// </summary>
		public string Style
		{ 
			get 
			{
				return _style; 
			}
			set 
			{ 
				_style = value; 
			}
		}
		
		/// <summary>
		/// Items are created only inside this assembly and keep the editor for transactions,
		/// selection access and message boxes.
		/// </summary>
		internal XHTMLItemBase(NormeRel normerel)
		{ 
			_editor = normerel;
		}

		/// <summary>
		/// Occurs before changes are applied to the document.
		/// </summary>
        internal event EventHandler BeforeCompleteChanges;

		/// <summary>
		/// Raised after every ApplyChanges attempt that gets past the unchanged-data check,
		/// including one whose transaction was rolled back.
		/// </summary>
		internal event EventHandler ItemPropertiesChanged;
		protected virtual void RaiseItemPropertiesChanged()
		{
			if (ItemPropertiesChanged != null)
				ItemPropertiesChanged(this, EventArgs.Empty);
		}

		//EditItem for dialogs
		internal virtual void EditItem(XmlNode sourceNode, object itemDialog)
		{
			// Loading first takes the snapshot that DataChanged compares against, so ApplyChanges
			// can skip the write when the dialog altered nothing.
			LoadFromNode(sourceNode);

			// With edit mode true, the dialog also shows its apply button, and ApplyChanges runs
			// only when the dialog returns true.
			if (RunItemDialog(itemDialog, true))
				ApplyChanges();
		}

		internal virtual bool NewItem(object itemDialog)
		{
			// A new item has no node yet, so defaults fill the properties and the apply button is
			// hidden.
			SetDefaults();

			bool ok = RunItemDialog(itemDialog, false);

			if (ok)
			{
				_editor.BeginTransaction(StringResources.LogNew);
				try
				{
					// The node is built only after the dialog is accepted, so a cancelled dialog
					// leaves the document untouched.
					_sourceNode = GetNodeTemplate();
					BuildXml();
					
					C1TextRange textRange = _editor.GetSelectionRanges();
					// The element is placed only when a positioned selection exists. Otherwise the
					// built node is committed without being inserted.
					if (textRange != null && textRange.IsPositioned)
						textRange.SetXmlElement(_sourceNode as XmlElement);

					if (BeforeCompleteChanges != null)
						BeforeCompleteChanges(this, EventArgs.Empty);

					_editor.CommitTransaction();
					SetCustomSelection(textRange);
				}
				catch
				{
					// Any exception rolls back the whole insertion. The method still returns the
					// dialog's result.
					_editor.RollbackTransaction();
				}
			}

			return ok;
		}

		public virtual void ApplyChanges()
		{
			// Outside edit mode, as for a new item, the write always happens. In edit mode an
			// unchanged item returns before any transaction is opened.
			if (_isEditMode && !DataChanged)
				return;

			_editor.BeginTransaction(StringResources.LogApplyAttribute);
			try
			{
                BuildXml();

                if (BeforeCompleteChanges != null)
					BeforeCompleteChanges(this, EventArgs.Empty);

				_editor.CommitTransaction();
                // Re-parsing after commit resets the snapshot, so a second Apply with no further
                // edits is skipped.
                Reload();
			}
			catch
			{
				_editor.RollbackTransaction();
			}

			RaiseItemPropertiesChanged();
		}

		internal NormeRel Editor
		{
			get { return _editor;}
		}

		internal bool DataChanged
		{
			// True when the flag was set explicitly or when StateEqual finds a difference from the
			// load-time snapshot. For example, loading style "color:red" and then setting
			// "color:blue" makes this true.
			get {return _dataChanged || !StateEqual(_previousState);	}
			set { _dataChanged = value; }
		}

		//store initial data in dialog 
		internal void LoadFromNode(XmlNode sourceNode)
		{
			_sourceNode = sourceNode;
			
			ParseSourceNode();
			// MemberwiseClone copies fields shallowly, so subclass fields holding references share
			// objects with the live item. StateEqual overrides must compare values that stay
			// stable across those shared references.
			_previousState = this.MemberwiseClone() as XHTMLItemBase;
			_dataChanged = false;
		}

        internal void Reload()
        {
            LoadFromNode(_sourceNode);
        }

		/// <summary>
		/// Gets the name of file for which XML source is being parsed.
		/// </summary>
		public string DocumentName
		{
			get { return _documentName; }
			set	{ _documentName = value; }
		}

		///<summary>
		/// Gets a value indicating whether the item is being currently edited. 
		///</summary>
		public bool IsEditMode
		{
			get { return _isEditMode; }
		}
		/// <summary>
		/// Gets a value that indicates whether the Item property has an apply button in dialog.
		/// </summary>
		public bool ApplyButtonVisible
		{
			get { return _applyButtonVisible; }
		}

		#region Static string converters

		//  Static string converters  
		// Converts the string value to align value
		public static HorizontalAlignment StringToHAlign(string value)
		{
			// Matching is exact and case-sensitive against the lower-case enum name: "center"
			// gives Center, while "Center" or an unknown value gives Default.
			if (value.Equals(GetStringValue(HorizontalAlignment.Left)))
				return HorizontalAlignment.Left;
			else
			if (value.Equals(GetStringValue(HorizontalAlignment.Center)))
				return HorizontalAlignment.Center;
			else
			if (value.Equals(GetStringValue(HorizontalAlignment.Right)))
				return HorizontalAlignment.Right;
			else
			return HorizontalAlignment.Default;
		}

		// Converts string value to VAlign enums
		public static VerticalAlignment StringToVAlign(string value)
		{
			// Same rule as StringToHAlign: "middle" gives Middle, and anything else that is not
			// "top" or "bottom" gives Default.
			if (value.Equals(GetStringValue(VerticalAlignment.Top)))
				return VerticalAlignment.Top;
			else
			if (value.Equals(GetStringValue(VerticalAlignment.Middle)))
				return VerticalAlignment.Middle;
			else
			if (value.Equals(GetStringValue(VerticalAlignment.Bottom)))
				return VerticalAlignment.Bottom;
			else
				return VerticalAlignment.Default;
		}
		#endregion

		/// <summary>
		/// Subclasses that support insertion return a fresh element for NewItem to fill. The base
		/// returns null.
		/// </summary>
		protected virtual XmlNode GetNodeTemplate()
		{ return null; }

		protected virtual void SetCustomSelection(C1TextRange range)
		{ }

		protected virtual void SetDefaults()
		{ }
		
		#region methods for concrete items
		/// <summary>
		/// Binds the prefix "xhtml" to the source node's namespace, so paths such as "xhtml:td"
		/// match elements in a namespaced document.
		/// </summary>
		protected XmlNode SelectSingleNode(string path)
		{
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(_sourceNode.OwnerDocument.NameTable);
			nsmgr.AddNamespace("xhtml", _sourceNode.NamespaceURI);
			return _sourceNode.SelectSingleNode(path, nsmgr);
		}

		protected XmlNode CreateElement(string tag)
		{
			 // Children get the source node's namespace, so they are not written into the empty
			 // namespace.
			 return _sourceNode.OwnerDocument.CreateElement(tag, _sourceNode.NamespaceURI);
		}

		protected void ReadHorAlignAttribute(XmlAttributeCollection attrs, ref HorizontalAlignment target)
		{
			// The target keeps its current value when the attribute is absent, so callers pre-set
			// the default.
			XmlAttribute attr = attrs["align"];
			if (attr != null)
				target = StringToHAlign(attr.Value);
		}

		protected void ReadVertAlignAttribute(XmlAttributeCollection attrs, ref VerticalAlignment target)
		{
			XmlAttribute attr = attrs["valign"];
			if (attr != null)
				target = StringToVAlign(attr.Value);
		}

		protected void ReadSizeAttribute(XmlAttributeCollection attrs, string attrName, 
			ref bool useSize, ref SizeType sizeType, ref int sizeValue)
		{
			XmlAttribute attr = attrs[attrName];
			if (attr != null)
			{
				useSize = true;

				// determine whether the size is defined in pixels or in percent
				string size = attr.Value;
				// Any '%' marks a percentage, and the last character is then cut off: "50%" gives
				// Percent and 50, while "120" gives Pixel and 120.
				sizeType = (size.IndexOf('%') < 0) ? SizeType.Pixel : SizeType.Percent;
				
				// try convert to integer 
				try
				{
					sizeValue = Convert.ToInt32(sizeType == SizeType.Pixel ? size : size.Substring(0, size.Length - 1));
				}
				catch
				{
					// A value that does not parse, such as "abc" or an empty string, clears
					// useSize. sizeType has already been set at this point.
					useSize = false;
				}
			}
		}
		
		protected void WriteAttribute(string attrName, string attrValue, bool removeDefault)
		{
			// SetNamedItem replaces an existing attribute of the same name. Passing removeDefault
			// deletes the attribute so the default applies.
			if (!removeDefault)
			{
				XmlAttribute attr = _sourceNode.OwnerDocument.CreateAttribute(attrName);
				attr.Value = attrValue;
				_sourceNode.Attributes.SetNamedItem(attr);
			}
			else
				_sourceNode.Attributes.RemoveNamedItem(attrName);
		}

		/// <summary>
		/// Returns a path relative to the document's folder after copying or downloading an outside
		/// media file into the project. It returns null when the document has no file name, when
		/// the source cannot be resolved, when the file already lies inside the project or document
		/// folder, or when the user declines or cancels.
		/// </summary>
		protected string TryGetLocalPath(string src)
		{
			string result = null;
			try
			{
				if (_editor.FileName == null)
					return null;

				bool isUri = ShellFileHelper.IsHttpUrl(src);
				string foundFileName = isUri ? src : ShellFileHelper.ResolveLocalPath(_editor.FileName, src);
				if (foundFileName == null)
					return null;

				// The trailing backslash makes the folder usable both as an inside-folder test and
				// as the base for the relative result.
				string currentDirectory = Path.GetDirectoryName(_editor.FileName) + "\\";

                // Web addresses are always offered for download. Local files are offered for
                // copying only when they lie outside the project path, which falls back to the
                // document's folder.
                if (isUri || foundFileName != null && !ShellFileHelper.IsPathInsideFolder(foundFileName, _editor.ProjectPath ?? currentDirectory))
				{
					if (Editor.ShowMessageBox(
						string.Format(StringResources.MoveMediaToProject, foundFileName),	
						System.Windows.Forms.MessageBoxButtons.YesNo,
						System.Windows.Forms.MessageBoxIcon.Question)
						!= System.Windows.Forms.DialogResult.Yes)
						return result;
                    
					using (SaveFileDialog saveFileDialog = new SaveFileDialog())
					{
						string mediaPath = _editor.MediaPath ?? currentDirectory;
					
						// The filter limits saving to the source file's own extension, for example
						// "*.png|*.png".
						saveFileDialog.Filter = "*" + Path.GetExtension(foundFileName) + "|*" + Path.GetExtension(foundFileName);
						saveFileDialog.FileName = Path.GetFileName(foundFileName);
						saveFileDialog.InitialDirectory = mediaPath;
					
						if (saveFileDialog.ShowDialog() == DialogResult.OK)
						{
							if (isUri)
							{
								FileDownloader mediaDownload = new FileDownloader(foundFileName, saveFileDialog.FileName);
								using (mediaDownload)
								{
									bool result1 = mediaDownload.ShowDialogAndWait();
									if (result1 == false)
										return null;
								}
							}
							else
							{
								// Overwrites any existing file at the chosen target.
								File.Copy(foundFileName, saveFileDialog.FileName, true);
							}
						}
						else
						{
							return result;
						}
						return ShellFileHelper.GetRelativeUri(currentDirectory, saveFileDialog.FileName);
					}
				}
								
			}
			catch(Exception ex)
			{
				// Resolution, copy and download errors are shown to the user and the method
				// returns null.
				Editor.ShowMessageBox(ex.Message, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}

			return result;
		}

		/// <summary>
		/// Fills nodes with the anchors that the selection would be wrapped in, and returns the
		/// first one as the template.
		/// </summary>
		protected XmlNode GetAnchorNodeTemplate(List<XmlNode> nodes)
		{
			XmlNode result = null;
			nodes.Clear();

			TextRangeStyler range = _editor.GetSelectionRange();
			string innerXml = string.Empty;

			// Only a real, non-empty text selection that is not a horizontal rule is used as link
			// content.
			if (range != null && range.HasValidSelection() && !range.IsCollapsed() && !range.IsHorizontalRuleSelected())
			{
				innerXml = range.GetSelectedHtml();

				ApplyStyleCollector applyBehaviour = new ApplyStyleCollector();
				// The collector records the nodes the styler visits while applying an "a" element.
				range.ApplyElementAttributes("a", null, applyBehaviour);

				nodes.AddRange(applyBehaviour.GetCollectedNodes());
				result = nodes.Count > 0 ? nodes[0] : null;
			}

			// With no usable selection or no collected node, a new anchor is made in the root
			// element's namespace, holding the selected markup if there was any.
			if (result == null)
			{
				XmlDocument document = _editor.Document;
				string namespaceUri = document.DocumentElement == null ? null : document.DocumentElement.NamespaceURI;
				result = document.CreateElement("a", namespaceUri);
				if (!string.IsNullOrEmpty(innerXml))
					result.InnerXml = innerXml;
			}

			return result;
		}

		protected static string GetStringValue(HorizontalAlignment value)
		{	
			return value.ToString().ToLowerInvariant(); 
		}

		protected static string GetStringValue(VerticalAlignment value)
		{	
			return value.ToString().ToLowerInvariant(); 
		}

		protected void CheckMinValue(ref int value, int minValue)
		{
			if (value < minValue)
				value = minValue;
		}

		protected bool RunItemDialog(object itemDialog, bool isEditItemMode)
		{
			return RunItemDialog(itemDialog, isEditItemMode, isEditItemMode);
		}

		protected bool RunItemDialog(object itemDialog, bool isEditItemMode, bool applyButtonVisible)
		{
			if (itemDialog == null)
				return false;

			_isEditMode			= isEditItemMode;
			// The apply button can be visible only in edit mode, whatever the caller asks for.
			_applyButtonVisible = isEditItemMode && applyButtonVisible;

			bool result = false;
			// The first interface the dialog implements decides which item type is bound. A dialog
			// matching none of them yields false but still gets the touch UI update.
			if (itemDialog is IBookmarkItemDialog)
			{
				(itemDialog as IBookmarkItemDialog).BindData(this as XHTMLBookmarkItem);
				result = (itemDialog as IBookmarkItemDialog).Show(_editor);
			}
			else if (itemDialog is IHyperlinkItemDialog)
			{
				(itemDialog as IHyperlinkItemDialog).BindData(this as XHTMLHyperlinkItem);
				result = (itemDialog as IHyperlinkItemDialog).Show(_editor);
			}
			else if (itemDialog is ICellItemDialog)
			{
				(itemDialog as ICellItemDialog).BindData(this as XHTMLCellItem);
				result = (itemDialog as ICellItemDialog).Show(_editor);
			}
			else if (itemDialog is IColumnItemDialog)
			{
				(itemDialog as IColumnItemDialog).BindData(this as XHTMLColumnItem);
				result = (itemDialog as IColumnItemDialog).Show(_editor);
			}
			else if (itemDialog is IImageItemDialog)
			{
				(itemDialog as IImageItemDialog).BindData(this as XHTMLImageItem);
				result = (itemDialog as IImageItemDialog).Show(_editor);
			}
			else if (itemDialog is IFlashMovieItemDialog)
			{
				(itemDialog as IFlashMovieItemDialog).BindData(this as XHTMLFlashMovieItem);
				result = (itemDialog as IFlashMovieItemDialog).Show(_editor);
			}
			else if (itemDialog is IRowItemDialog)
			{
				(itemDialog as IRowItemDialog).BindData(this as XHTMLRowItem);
				result = (itemDialog as IRowItemDialog).Show(_editor);
			}
			else if (itemDialog is ITableItemDialog)
			{
				(itemDialog as ITableItemDialog).BindData(this as XHTMLTableItem);
				result = (itemDialog as ITableItemDialog).Show(_editor);
			}

			ComHelper.UpdateTouchUIForControl(itemDialog as Control, this);
			return result;
		}

		/// <summary>
		///Determines whether the data specified by the specified object is equal to the current instance.
		/// </summary>
		/// <param name="item">object with saved properties for compare.</param>
		protected virtual bool StateEqual(XHTMLItemBase item)
		{
			// The base compares only Style, and subclasses extend the comparison with their own
			// properties.
			return Style == item.Style;
		}

		/// <summary>
		/// Parses properties from the given node.
		/// </summary>
		protected virtual void ParseSourceNode()
		{
			if (_sourceNode != null && _sourceNode.Attributes != null)
				_style = XhtmlDomHelpers.GetAttributeOrDefault(_sourceNode.Attributes, "style", "");
		}

		/// <summary>
		/// Builds xml node from current property values.
		/// </summary>
		protected virtual void BuildXml()
		{
			if (_sourceNode != null)
				XhtmlDomHelpers.SetAttributeValue(_sourceNode, "style", _style);
		}

		#endregion

		private bool _isEditMode;
		private bool _applyButtonVisible;
		private string _documentName = string.Empty;
		/// <summary>
		/// Set by LoadFromNode for edits and by GetNodeTemplate for inserts. The helper methods
		/// below read it without a null check.
		/// </summary>
		protected XmlNode _sourceNode;
		protected NormeRel _editor;
		private string _style = string.Empty;

		private bool _dataChanged;
		/// <summary>
		/// Snapshot created by LoadFromNode and compared by DataChanged.
		/// </summary>
		private XHTMLItemBase _previousState;

		/// <summary>
		/// Collects every node the styler reports while the collection is active.
		/// </summary>
		class ApplyStyleCollector : IApplyStyleBehaviour
		{
			private List<XmlNode> _intersectionNodes;

			public List<XmlNode> GetCollectedNodes()
			{
				return _intersectionNodes;
			}

			void IApplyStyleBehaviour.Prepare()
			{
				// Each preparation starts a new list, so nodes from an earlier pass are dropped.
				this.Reset();
			}

			public void Reset()
			{
				_intersectionNodes = new List<XmlNode>();
			}

			public void SkipNode(System.Xml.XmlNode sourceNode, ref NodeAction intersection)
			{ }

			public void CollectNode(System.Xml.XmlNode sourceNode, NodeAction intersection)
			{
				_intersectionNodes.Add(sourceNode);
			}

			public void OnFlag(ref bool cancellationToken)
			{ }

			public void Complete()
			{ }
		}
	}

	/// <summary>
	/// Represents an exception that is thrown when user enters invalid Name for XHTMLBookmarkItem class.
	/// </summary>
	public class InvalidBookmarkNameException: Exception
	{
		/// <summary>
		/// Only code in this assembly can throw it.
		/// </summary>
		internal InvalidBookmarkNameException()
		{ }
	}

	/// <summary>
	/// Represents an exception that is thrown when user enters Name of existing XHTMLBookmarkItem in the current document.
	/// </summary>
	public class ExistingBookmarkException: Exception
	{
		/// <summary>
		/// Only code in this assembly can throw it.
		/// </summary>
		internal ExistingBookmarkException()
		{ }
	}
}
