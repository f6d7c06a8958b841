using System;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel.Internal;
using System.IO;
using System.Collections.Generic;

namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// Base class that can be used while creating custom 
    /// items of XHTML document.
    /// </summary>
    public abstract class XHTMLItemBase
    {
        #region Constructors

        /// <summary>
        /// Creates new instance of the C1.Win.NormeRel.UICustomization.XHTMLItemBase
        /// class.
        /// </summary>
        /// <param name="editor">
        /// The current instance of the NormeRel control.
        /// </param>
        internal XHTMLItemBase(NormeRel editor)
        {
            _editor = editor;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Adds/Removes a method that occurs
        /// when it is necessary to complete changes in item node
        /// and before completing changes.
        /// </summary>
        internal event EventHandler BeforeCompleteChanges;

        ///<summary>
        ///Occurs when properties of the selected item are changed.
        ///</summary>
        internal event EventHandler ItemPropertiesChanged;

        /// <summary>
        /// Raises the ItemPropertiesChanged event.
        /// </summary>
        protected virtual void RaiseItemPropertiesChanged()
        {
            if (ItemPropertiesChanged != null)
                ItemPropertiesChanged(this, EventArgs.Empty);
        }

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets style of the item.
        /// </summary>
        public string Style
        {
            get { return _style; }
            set { _style = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Edits one of the items of XHTML document.
        /// </summary>
        /// <param name="sourceNode">
        /// System.Xml.XmlNode to be edited.
        /// </param>
        /// <param name="itemDialog">
        /// System.Object that represents the dialog of editing item.
        /// </param>
        internal virtual void EditItem(XmlNode sourceNode, object itemDialog)
        {
            LoadXml(sourceNode);
            if (RunItemDialog(itemDialog, true))
            {
                ApplyChanges();
            }
        }

        /// <summary>
        /// Creates the new item of XHTML document.
        /// </summary>
        /// <param name="itemDialog">
        /// System.Object that represents the dialog that can be used to
        /// create the new item.
        /// </param>
        /// <returns>
        /// True if changes are committed, otherwise False.
        /// </returns>
        internal virtual bool NewItem(object itemDialog)
        {
            SetDefaults();
            bool result = RunItemDialog(itemDialog, false);
            if (result)
            {
                _editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionNewItem);
                try
                {
                    _sourceNode = GetNodeTemplate();
                    BuildXml();

                    // Places the built node at the current selection. If no positioned range
                    // exists, the node stays unattached but the transaction still commits.
                    C1TextRange range = _editor.GetSelectionRanges();
                    if (range != null && range.IsPositioned)
                        range.SetXmlElement(_sourceNode as XmlElement);

                    if (BeforeCompleteChanges != null)
                        BeforeCompleteChanges(this, EventArgs.Empty);

                    _editor.CommitTransaction();

                    // Runs after the commit, so a subclass can move the selection without that
                    // step becoming part of the undo unit.
                    SetCustomSelection(range);
                }
                catch
                {
                    _editor.RollbackTransaction();
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the changes of the item to the XHTML document.
        /// </summary>
        /// <remarks>
        /// This method must be called while updating of the editing current item.
        /// </remarks>
        public virtual void ApplyChanges()
        {
            // Only edit mode skips unchanged data. In new-item mode the node is always rebuilt.
            if (_isEditItemMode && !DataChanged) return;

            _editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionChangeItem);
            try
            {
                BuildXml();

                if (BeforeCompleteChanges != null)
                    BeforeCompleteChanges(this, EventArgs.Empty);

                _editor.CommitTransaction();
                // Re-parses the node and takes a new snapshot, so the next change check starts
                // from the committed state. This does not run when the commit fails.
                ReloadXml();
            }
            catch
            {
                _editor.RollbackTransaction();
            }

            // Raised even if the transaction was rolled back.
            RaiseItemPropertiesChanged();
        }

        #endregion Methods

        #region Propetries

        /// <summary>
        /// Gets the current instance of the NormeRel control.
        /// </summary>
        internal NormeRel Editor
        {
            get  { return _editor; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item's data is changed.
        /// </summary>
        internal bool DataChanged
        {
            get { return _isVariablesChanged || !StateEqual(_origData); }
            set { _isVariablesChanged = value; }
        }

        /// <summary>
        /// Gets the XmlNode that represents the item.
        /// </summary>
        public XmlNode Node
        {
            get { return _sourceNode; }
        }


        /// <summary>
        /// Loads XHTML document's item from the specified XmlNode.
        /// </summary>
        /// <param name="sourceNode">
        /// The XmlNode to load the XHTML document's item from.
        /// </param>
        internal void LoadXml(XmlNode sourceNode)
        {
            _sourceNode = sourceNode;
            ParseSourceNode();
            // A shallow snapshot taken right after parsing. DataChanged compares it with the
            // current state through StateEqual.
            _origData = MemberwiseClone() as XHTMLItemBase;
            _isVariablesChanged = false;
        }

        internal void ReloadXml()
        {
            LoadXml(_sourceNode);
        }

        /// <summary>
        /// Gets or sets the name of the document that will be
        /// inserted into HTML hyperlink.
        /// </summary>
        public string DocumentName 
        {
            get { return _docName; }
            set { _docName = value; }
        }

        /// <summary>
        /// Indicates whether item is in edit item mode(true) or in new item mode(false).
        /// </summary>
        public bool IsEditMode { get { return _isEditItemMode; } }

        ///<summary>
        /// Indicates whether property Apply button is should be visible.
        /// </summary>
        public bool ApplyButtonVisible { get { return _applyButtonVisible; } }

        #endregion Propetries

        #region Static Methods

        /// <summary>
        /// Returns value of the HorizontalAlignment type that refers to string value.
        /// </summary>
        /// <param name="value">
        /// string value of horizontal align.
        /// </param>
        /// <returns>
        /// Value of the HorizontalAlignment type.
        /// </returns>
        public static HorizontalAlignment StringToHAlign(string value)
        {
            // Matching is exact and case-sensitive against the lowercase enum names, such as
            // "center". Any other value, such as "Center", gives Default. A null value throws.
            if (value.Equals(GetStringValue(HorizontalAlignment.Left)))
                return HorizontalAlignment.Left;
            else if (value.Equals(GetStringValue(HorizontalAlignment.Center)))
                return HorizontalAlignment.Center;
            else if (value.Equals(GetStringValue(HorizontalAlignment.Right)))
                return HorizontalAlignment.Right;

            return HorizontalAlignment.Default;
        }

        /// <summary>
        /// Returns value of the VerticalAlignment type that refers to string value.
        /// </summary>
        /// <param name="value">
        /// string value of vertical align.
        /// </param>
        /// <returns>
        /// Value of the VerticalAlignment type.
        /// </returns>
        public static VerticalAlignment StringToVAlign(string value)
        {
            if (value.Equals(GetStringValue(VerticalAlignment.Top)))
                return VerticalAlignment.Top;
            else if (value.Equals(GetStringValue(VerticalAlignment.Middle)))
                return VerticalAlignment.Middle;
            else if (value.Equals(GetStringValue(VerticalAlignment.Bottom)))
                return VerticalAlignment.Bottom;

            return VerticalAlignment.Default;
        }

        #endregion Static Methods

        #region Protected

        /// <summary>
        /// Gets the node template that can be used while creating of the final node.
        /// </summary>
        /// <returns>
        /// System.Xml.XmlNode that represents the node template used for generating of
        /// the final node.
        /// </returns>
        protected virtual XmlNode GetNodeTemplate()
        {
            return null;
        }

        /// <summary>
        /// Allows to custom the selection after new node creation.
        /// </summary>
        /// <param name="range">
        /// The text range that will be appended by the new node
        /// as text content.
        /// </param>
        protected virtual void SetCustomSelection(C1TextRange range)
        {
        }

        /// <summary>
        /// Sets default change item values.
        /// </summary>
        protected virtual void SetDefaults()
        {
        }

        /// <summary>
        /// Returns the single XmlNode object.
        /// </summary>
        /// <param name="path">
        /// Path of the node to return.
        /// </param>
        /// <returns>
        /// The single XmlNode object.
        /// </returns>
        protected XmlNode SelectSingleNode(string path)
        {
            var nsmgr = new XmlNamespaceManager(_sourceNode.OwnerDocument.NameTable);
            nsmgr.AddNamespace("xhtml", _sourceNode.NamespaceURI);
            return _sourceNode.SelectSingleNode(path, nsmgr);
        }

        /// <summary>
        /// Creates a node with the specified tag.
        /// </summary>
        /// <param name="tag">The tag of the new node.</param>
        /// <returns>The newly created node.</returns>
        protected XmlNode CreateElement(string tag)
        {
            return _sourceNode.OwnerDocument.CreateElement(tag, _sourceNode.NamespaceURI);
        }

        /// <summary>
        /// Reads horizontal align attribute and set to current instance of item.
        /// </summary>
        /// <param name="attrs">
        /// System.Xml.XmlAttributeCollection from that read horizontal align.
        /// </param>
        /// <param name="target">
        /// HorizontalAlignment parse result. Must be set to current object.
        /// </param>
        protected void ReadHorAlignAttribute(XmlAttributeCollection attrs, ref HorizontalAlignment target)
        {
            XmlAttribute attr = attrs["align"];
            if (attr != null)
                target = StringToHAlign(attr.Value);
        }

        /// <summary>
        /// Reads vertical align attribute and set to current instance of item.
        /// </summary>
        /// <param name="attrs">
        /// System.Xml.XmlAttributeCollection from that read vertical align.
        /// </param>
        /// <param name="target">
        /// VerticalAlignment parse result. Must be set to current object.
        /// </param>
        protected void ReadVertAlignAttribute(XmlAttributeCollection attrs, ref VerticalAlignment target)
        {
            XmlAttribute attr = attrs["valign"];
            if (attr != null)
                target = StringToVAlign(attr.Value);
        }

        /// <summary>
        /// Reads size attribute and set to current instance of item.
        /// </summary>
        /// <param name="attrs">
        /// System.Xml.XmlAttributeCollection from that read width.
        /// </param>
        /// <param name="attrName">
        /// Name of the attribute from that value must be read.
        /// </param>
        /// <param name="useSize">
        /// Whether use the size from the item.
        /// </param>
        /// <param name="sizeType">
        /// Type of the size: in pixels, in percents or auto.
        /// </param>
        /// <param name="sizeValue">
        /// Value of the height attribute.
        /// </param>
        protected void ReadSizeAttribute(XmlAttributeCollection attrs, string attrName,
            ref bool useSize, ref SizeType sizeType, ref int sizeValue)
        {
            XmlAttribute attr = attrs[attrName];
            if (attr != null)
            {
                useSize = true;
                string value = attr.Value;
                // A value containing '%' is a percentage, and its last character is dropped before
                // parsing. For example, "50%" gives Percent and 50, and "120" gives Pixel and 120.
                sizeType = (value.IndexOf('%') < 0) ? SizeType.Pixel : SizeType.Percent;
                try
                {
                    sizeValue = Convert.ToInt32((sizeType == SizeType.Percent) ? value.Substring(0, value.Length - 1) : value);
                }
                catch
                {
                    // A value that cannot be parsed turns off useSize. sizeType keeps the type it
                    // was given from the text.
                    useSize = false;
                }
            }
        }

        /// <summary>
        /// Adds or deletes attribute of the current node of the XHTML document.
        /// </summary>
        /// <param name="attrName">
        /// System.String value of attribute name.
        /// </param>
        /// <param name="attrValue">
        /// System.String value of attribute value.
        /// </param>
        /// <param name="removeDefault">
        /// System.Boolean value that indicates whether attribute
        /// should be hide (if true) or added into schema (If false)
        /// </param>
        protected void WriteAttribute(string attrName, string attrValue, bool removeDefault)
        {
            if (removeDefault)
            {
                _sourceNode.Attributes.RemoveNamedItem(attrName);
            }
            else
            {
                XmlAttribute attr = _sourceNode.OwnerDocument.CreateAttribute(attrName);
                attr.Value = attrValue;
                _sourceNode.Attributes.SetNamedItem(attr);
            }
        }

        /// <summary>
        /// Converts the src reference into the correct local reference.
        /// </summary>
        /// <param name="src">
        /// string value of reference to file that will be inserted into XHTML document.
        /// </param>
        /// <returns>
        /// string value that represents path to file if operation was
        /// successful, otherwise null.
        /// </returns>
        protected string TryGetLocalPath(string src)
        {
            string localSrc = null;

            try
            {
                // Without a file name there is no folder to resolve against or copy into, so
                // nothing is localized.
                if (_editor.FileName == null)
                {
                    return null;
                }

                bool isWebUri = FileWorks.IsWebUri(src);
                string path = isWebUri ? src : FileWorks.GetPathFromUri(_editor.FileName, src);

                if (path == null)
                {
                    return null;
                }

                string rootFolder = Path.GetDirectoryName(_editor.FileName) + "\\";

                // Web addresses and files outside the project folder, or outside the document's
                // folder when no project path is set, are offered for copying. Local files already
                // inside keep localSrc null.
                if (isWebUri || !FileWorks.IsPathWithinPath(path, _editor.ProjectPath ?? rootFolder))
                {
                    if (Editor.ShowMessageBox(String.Format(StringResources.sXHTMLExternalMediaSource, path),
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        using (SaveFileDialog dlg = new SaveFileDialog())
                        {
                            string defaultPath = _editor.MediaPath ?? rootFolder;
                            // The filter allows only the source file's extension. For example,
                            // "a.png" gives "*.png|*.png".
                            dlg.Filter = "*" + Path.GetExtension(path) + "|*" + Path.GetExtension(path);
                            dlg.FileName = Path.GetFileName(path);
                            dlg.InitialDirectory = defaultPath;
                            if (dlg.ShowDialog() == DialogResult.OK)
                            {
                                if (isWebUri)
                                {
                                    using (FileDownloader downloader = new FileDownloader(path, dlg.FileName))
                                    {
                                        if (!downloader.Execute())
                                        {
                                            return null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Overwrites an existing file at the chosen destination.
                                    File.Copy(path, dlg.FileName, true);
                                }

                                // The returned reference is relative to the document's folder, not
                                // to the folder where the file was saved.
                                localSrc = FileWorks.GetUriFromPath(rootFolder, dlg.FileName);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure is reported to the user, and null is returned.
                Editor.ShowMessageBox(exc.Message,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Hand);
            }

            return localSrc;
        }

        /// <summary>
        /// Wraps a non-empty selection in &lt;a&gt; elements through the editor's apply-style
        /// command and collects each new anchor into nodes. Horizontal rules and line breaks are
        /// excluded.
        /// </summary>
        protected XmlNode GetAnchorNodeTemplate(List<XmlNode> nodes)
        {
            XmlNode result = null;
            nodes.Clear();
            Range range = _editor.GetSelectionRange();
            string oldHtmlText = string.Empty;
            if (range != null && range.IsPositioned && !range.IsEmpty && !range.IsHorizontalRuleSelected() &&
                !range.IsLineBreakSelected())
            {
                oldHtmlText = range.HtmlText;
                var behaviour = new CallCommandApplyBehaviour();
                range.ApplyStyle("a", null, behaviour);
                nodes.AddRange(behaviour.Nodes);
                result = nodes.Count > 0 ? nodes[0] : null;
            }

            // The fallback is a detached <a> in the document element's namespace. If wrapping
            // failed, the selected HTML is copied into it so the text is not lost.
            if (result == null)
            {
                var document = _editor.Document;
                string documentNameSpace = document.DocumentElement == null ? null: document.DocumentElement.NamespaceURI;
                result = document.CreateElement("a", documentNameSpace);
                if (!string.IsNullOrEmpty(oldHtmlText))
                {
                    result.InnerXml = oldHtmlText;
                }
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
            if (value < minValue) value = minValue;
        }

        /// <summary>
        /// Runs the item dialog.
        /// </summary>
        /// <param name="itemDialog">The item dialog.</param>
        /// <param name="isEditItemMode">Whether dialog is in edit node mode.</param>
        /// <returns>True if changes are accepted, otherwise false.</returns>
        protected bool RunItemDialog(object itemDialog, bool isEditItemMode)
        {
            // By default the Apply button is shown exactly when the dialog is in edit mode.
            return RunItemDialog(itemDialog, isEditItemMode, isEditItemMode);
        }

        /// <summary>
        /// Runs the item dialog.
        /// </summary>
        /// <param name="itemDialog">The item dialog.</param>
        /// <param name="isEditItemMode">Whether dialog is in edit node mode.</param>
        /// <param name="applyButtonVisible">Whether property "Apply" button is should be visible.</param>
        /// <returns>True if changes are accepted, otherwise false.</returns>
        protected bool RunItemDialog(object itemDialog, bool isEditItemMode, bool applyButtonVisible)
        {
            if (itemDialog == null)
                return false;

            _isEditItemMode = isEditItemMode;
            // Apply can only be visible in edit mode.
            _applyButtonVisible = (isEditItemMode & applyButtonVisible);

            bool result = false;
            // The dialog is chosen by the interface it implements. If the item does not match that
            // dialog's type, the "as" cast binds null.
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

            // Runs after every dialog, including ones with no matching interface.
            Common.UnbindControl(itemDialog as Control, this);
            return result;
        }

        /// <summary>
        /// Indicates whether the states of the current item and incoming one are equal.
        /// </summary>
        /// <param name="item">
        /// The incomig source state item.
        /// </param>
        /// <returns>
        /// True if xml states are equal, otherwise False.
        /// </returns>
        protected virtual bool StateEqual(XHTMLItemBase item)
        {
            // Assumes item is not null.
            return Style == item.Style;
        }

        /// <summary>
        /// Parses the source node.
        /// </summary>
        protected virtual void ParseSourceNode()
        {
            if (_sourceNode != null && _sourceNode.Attributes != null)
            {
                _style = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "style", "");
            }
        }

        /// <summary>
        /// Builds the xml representation of the node.
        /// </summary>
        protected virtual void BuildXml()
        {
            if (_sourceNode != null)
            {
                XmlNodeHelper.SetAttribute(_sourceNode, "style", _style);                
            }
        }

        #endregion Protected

        #region CallCommandApplyBehaviour
        /// <summary>
        /// Records every node the apply-style command touched, in order, so the caller can treat
        /// them as the new anchors.
        /// </summary>
        private class CallCommandApplyBehaviour : IApplyStyleBehaviour
        {
            List<XmlNode> nodes;

            public List<XmlNode> Nodes
            {
                get { return nodes; }
            }

            public void BeforeApplying()
            {
                nodes = new List<XmlNode>();
            }

            public void StyleApplying(XmlNode node, ref ApplyStyleAction action)
            {
            }

            public void StyleApplied(XmlNode node, ApplyStyleAction action)
            {
                nodes.Add(node);
            }

            public void OnValidate(ref bool validate)
            {
            }

            public void AfterApplying()
            {
            }
        }
        #endregion CallCommandApplyBehaviour

        #region Fields

        protected XmlNode _sourceNode;
        
        protected NormeRel _editor;
        private bool _isEditItemMode;
        private bool _applyButtonVisible;
        private string _docName = string.Empty;
        private XHTMLItemBase _origData;
        private bool _isVariablesChanged;

        private string _style = "";

        #endregion Fields
    }
}
