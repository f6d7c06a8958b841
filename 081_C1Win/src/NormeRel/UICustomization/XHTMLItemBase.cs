using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;

using C1.Win.NormeRel.Internal;
using C1.Win.Util;
using C1.Win.Xhtml;
using System.IO;
using Common = C1.Win.NormeRel.Internal.Common;
using StringResources = C1.Win.NormeRel.Internal.StringResources;

namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// Represents the base item.
    /// </summary>
    public abstract class XHTMLItemBase
    {
        /// <summary>
        /// The source node for the item.
        /// </summary>
        protected XmlNode _sourceNode;
        /// <summary>
        /// The parent editor of the item.
        /// </summary>
        protected NormeRel _editor;

        /// <summary>
        /// The edit item mode is enabled.
        /// </summary>
        private bool _isEditItemMode;
        /// <summary>
        /// True only in edit mode and when the caller allows it; see RunItemDialog.
        /// </summary>
        private bool _applyButtonVisible;

        /// <summary>
        /// A shallow copy made in LoadXml; reference fields such as _sourceNode are shared with
        /// this item.
        /// </summary>
        private XHTMLItemBase _originalState;
        private bool _dataChanged;

        /// <summary>
        /// Gets or sets the name of the opened document.
        /// </summary>
        private string _documentName = string.Empty;

        #region Initialize
        internal XHTMLItemBase(NormeRel editor)
        {
            _editor = editor;
        }
        #endregion

        #region Events declaration
        /// <summary>
        /// Raised inside the transaction just before commit, so handlers can still change the
        /// document within the same undo step.
        /// </summary>
        internal event EventHandler BeforeCompleteChanges;

        internal event EventHandler ItemPropertiesChanged;

        /// <summary>
        /// Raises the ItemPropertiesChanged event.
        /// </summary>
        protected virtual void RaiseItemPropertiesChanged()
        {
            if (ItemPropertiesChanged != null)
                ItemPropertiesChanged(this, EventArgs.Empty);
        }
        #endregion

        #region Abstract, Virtual, Internal
        /// <summary>
        /// Gets or sets the style property value.
        /// </summary>
        string _style = "";
        /// <summary>
        /// Gets or sets the style property value.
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
        /// Edits the current item.
        /// </summary>
        /// <param name="sourceNode">Specifies source node.</param>
        /// <param name="itemDialog">The dialog to setup the source node values.</param>
        internal virtual void EditItem(XmlNode sourceNode, object itemDialog)
        {
            LoadXml(sourceNode);
            if (RunItemDialog(itemDialog, true))
                ApplyChanges();
        }

        /// <summary>
        /// Creates the new item using supplied dialog.
        /// </summary>
        /// <param name="itemDialog">The dialog to create a new item.</param>
        internal virtual bool NewItem(object itemDialog)
        {
            SetDefaults();
            if (!RunItemDialog(itemDialog, false))
                return false;
            // The transaction opens only after the dialog is accepted; a cancelled dialog creates
            // nothing.
            _editor.BeginTransaction(StringResources.sTransactionNewItem);
            try
            {
                _sourceNode = GetNodeTemplate();
                BuildXml();
                C1TextRange range = _editor.GetSelectionRanges();
                // Without a positioned selection the built node is never inserted, but the
                // transaction still commits and true is returned.
                if (range != null && range.IsPositioned)
                    range.SetXmlElement(_sourceNode as XmlElement);
                BeforeCompleteChanges?.Invoke(this, EventArgs.Empty);
                _editor.CommitTransaction();
                // Runs after commit so a derived class can move the selection without adding to
                // the undo step.
                SetCustomSelection(range);
            }
            catch
            {
                // Errors are discarded after rollback; the method still reports success because
                // the dialog was accepted.
                _editor.RollbackTransaction();
            }
            return true;
        }

        /// <summary>
        /// Applies the changes of the item to the document.
        /// </summary>
        public virtual void ApplyChanges()
        {
            // In edit mode nothing is written when neither the flag nor the compared state shows a
            // change.
            if (_isEditItemMode && !DataChanged)
                return;
            _editor.BeginTransaction(StringResources.sTransactionChangeItem);
            try
            {
                BuildXml();
                BeforeCompleteChanges?.Invoke(this, EventArgs.Empty);
                _editor.CommitTransaction();
                // Reparses the committed node so the new values become the baseline for
                // DataChanged.
                ReloadXml();
            }
            catch
            {
                _editor.RollbackTransaction();
            }
            // Raised even after a rollback.
            RaiseItemPropertiesChanged();
        }
        #endregion

        /// <summary>
        /// Gets the parent editor of the item.
        /// </summary>
        internal NormeRel Editor
        {
            get
            {
                return _editor;
            }
        }

        internal bool DataChanged
        {
            get
            {
                // The flag lets a dialog force a change that StateEqual would not detect;
                // otherwise the current properties are compared with the snapshot from LoadXml.
                return _dataChanged || !StateEqual(_originalState);
            }
            set
            {
                _dataChanged = value;
            }
        }

        /// <summary>
        /// Gets the node of the item.
        /// </summary>
        public XmlNode Node
        { 
            get
            {
                return _sourceNode;
            } 
        }

        internal void LoadXml(XmlNode sourceNode)
        {
            _sourceNode = sourceNode;
            ParseSourceNode();
            // The snapshot is taken after parsing so it holds the values read from the node, and
            // DataChanged compares against them.
            _originalState = MemberwiseClone() as XHTMLItemBase;
            _dataChanged = false;
        }

        internal void ReloadXml()
        {
            LoadXml(_sourceNode);
        }
   
        /// <summary>
        /// Gets or sets the name of the opened document.
        /// </summary>
        public string DocumentName
        { 
            get
            {
                return _documentName;
            }
            set
            {
                _documentName = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the edit item mode is enabled and indicating where the item is created or edited.
        /// </summary>
        public bool IsEditMode
        { 
            get
            {
                return _isEditItemMode;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Apply button visibility is enabled.
        /// </summary>
        public bool ApplyButtonVisible
        { 
            get
            {
                return _applyButtonVisible;
            }
        }
       
        /// <summary>
        /// Converts a string to the HorizontalAlignment enumeration values.
        /// </summary>
        /// <param name="value">The specified string value.</param>
        /// <returns>Returns a corresponding horizontal alignment.</returns>
        public static HorizontalAlignment StringToHAlign(string value)
        {
            // Matching is case-sensitive against the lower-case enum names; any other value, such
            // as "LEFT", yields Default.
            if (value.Equals(GetStringValue(HorizontalAlignment.Left)))
                return HorizontalAlignment.Left;
            else if (value.Equals(GetStringValue(HorizontalAlignment.Center)))
                return HorizontalAlignment.Center;
            else if (value.Equals(GetStringValue(HorizontalAlignment.Right)))
                return HorizontalAlignment.Right;
            else
                return HorizontalAlignment.Default;
        }

        /// <summary>
        /// Converts a string to the VerticalAlignment enumeration values.
        /// </summary>
        /// <param name="value">The specified string value.</param>
        /// <returns>Returns a corresponding vertical alignment.</returns>
        public static VerticalAlignment StringToVAlign(string value)
        {
            if (value.Equals(GetStringValue(VerticalAlignment.Top)))
                return VerticalAlignment.Top;
            else if (value.Equals(GetStringValue(VerticalAlignment.Middle)))
                return VerticalAlignment.Middle;
            else if (value.Equals(GetStringValue(VerticalAlignment.Bottom)))
                return VerticalAlignment.Bottom;
            else
                return VerticalAlignment.Default;
        }

        #region Protected

        /// <summary>
        /// Returns the default XmlNode for selected element(s).
        /// </summary>
        /// <returns>The default XmlNode for selected element(s).</returns>
        protected virtual XmlNode GetNodeTemplate()
        {
            return null;
        }

        /// <summary>
        /// Sets a custom range of the element that was inserted by NewItem method.
        /// </summary>
        protected virtual void SetCustomSelection(C1TextRange range)
        {
        }

        /// <summary>
        /// Set default values to use in the NewItem method.
        /// </summary>
        protected virtual void SetDefaults()
        {
        }

        /// <summary>
        /// Select a node where source node is a root.
        /// This is protected member to use in derived classes.
        /// </summary>
        /// <returns>An XmlNode that matches the xpath expression.</returns>
        protected XmlNode SelectSingleNode(string path)
        {
            XmlNamespaceManager manager = new XmlNamespaceManager(_sourceNode.OwnerDocument.NameTable);
            manager.AddNamespace("xhtml", _sourceNode.NamespaceURI);
            return _sourceNode.SelectSingleNode(path, manager);
        }

        /// <summary>
        /// Creates an XML element with the specified tag from the document.
        /// This is protected member to use in derived classes.
        /// </summary>
        protected XmlNode CreateElement(string tag)
        {
            return _sourceNode.OwnerDocument.CreateElement(tag, _sourceNode.NamespaceURI);
        }

        /// <summary>
        /// Getss or sets an align property.
        /// </summary>
        protected void ReadHorAlignAttribute(XmlAttributeCollection attrs, ref HorizontalAlignment target)
        {
            XmlAttribute attr = attrs["align"];
            if (attr != null)
                target = StringToHAlign(attr.Value);
        }

        /// <summary>
        /// Getss or sets an valign property.
        /// </summary>
        protected void ReadVertAlignAttribute(XmlAttributeCollection attrs, ref VerticalAlignment target)
        {
            XmlAttribute attr = attrs["valign"];
            if (attr != null)
                target = StringToVAlign(attr.Value);
        }

        /// <summary>
        /// Reads a specific size attribute of the source node.
        /// </summary>
        protected void ReadSizeAttribute(XmlAttributeCollection attrs, string attrName, ref bool useSize, ref SizeType sizeType, ref int sizeValue)
        {
            XmlAttribute attr = attrs[attrName];
            if (attr == null)
                return;
            useSize = true;
            string normalValue = attr.Value;
            // Any value with a '%' counts as a percentage; only a trailing '%' is cut off before
            // parsing, for example "50%" gives 50 Percent and "120" gives 120 Pixel.
            sizeType = normalValue.IndexOf('%') < 0 ? SizeType.Pixel : SizeType.Percent;
            try
            {
                sizeValue =
                    System.Convert.ToInt32(sizeType == SizeType.Percent ? normalValue.Substring(0, normalValue.Length - 1) : normalValue);
            } 
            catch
            {
                // A value that does not parse switches the size off; sizeValue keeps its previous
                // value.
                useSize = false;
            }
        }

        /// <summary>
        /// Writes or removes a specific attribute of the source node.
        /// </summary>
        protected void WriteAttribute(string attrName, string attrValue, bool removeDefault)
        {
            // When removeDefault is true the attribute is removed and attrValue is ignored, so a
            // default value never appears in the markup.
            if (removeDefault)
            {
                _sourceNode.Attributes.RemoveNamedItem(attrName);
                return;
            }

            // The attribute is created with no namespace and replaces any existing attribute of
            // the same name.
            XmlAttribute attr = _sourceNode.OwnerDocument.CreateAttribute(attrName);
            attr.Value = attrValue;
            _sourceNode.Attributes.SetNamedItem(attr);
        }

        /// <summary>
        /// Tries to get the path for the local media source in the document's folder.
        /// </summary>
        /// <param name="src">Specifies the full path.</param>
        /// <returns>The relative path for the document's folder.</returns>
        protected string TryGetLocalPath(string src)
        {
            string result = null;
            try
            {
                // Without a saved document there is no folder to be relative to, so no local copy
                // is offered.
                if (_editor.FileName == null)
                    return null;
                bool isUri = FileWorks.IsWebUri(src);
                string fullpath = isUri ? src : FileWorks.GetPathFromUri(_editor.FileName, src);
                if (fullpath == null)
                    return null;
                string docPath = Path.GetDirectoryName(_editor.FileName) + "\\";
                // A local file already under the project or document folder needs no copy; null is
                // returned and the caller keeps its path.
                if (!isUri && FileWorks.IsPathWithinPath(fullpath, _editor.ProjectPath != null ? _editor.ProjectPath : docPath))
                    return result;
                if (Editor.ShowMessageBox(string.Format(StringResources.sXHTMLExternalMediaSource, fullpath),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    using (SaveFileDialog dlg = new SaveFileDialog())
                    {
                        string mediaPath = _editor.MediaPath != null ? _editor.MediaPath : docPath;
                        // The filter uses only the source file's extension, for example
                        // "*.png|*.png".
                        dlg.Filter = "*" + Path.GetExtension(fullpath) + "|*" + Path.GetExtension(fullpath);
                        dlg.FileName = Path.GetFileName(fullpath);
                        dlg.InitialDirectory = mediaPath;
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            if (isUri)
                            {
                                using (FileDownloader downloader = new FileDownloader(fullpath, dlg.FileName))
                                    if (!downloader.Execute())
                                        return null;
                            }
                            else
                            {
                                File.Copy(fullpath, dlg.FileName, true);
                            }
                        }
                        else
                            return result;
                        // Reached only after the file has been copied or downloaded.
                        return FileWorks.GetUriFromPath(docPath, dlg.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user rather than thrown; null is then returned.
                Editor.ShowMessageBox(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return result;
        }

        /// <summary>
        /// Gets the anchor node and valid nested nodes for this node.
        /// </summary>
        /// <param name="nodes">Returns a node list of anchors from start to end of selection.</param>
        protected XmlNode GetAnchorNodeTemplate(List<XmlNode> nodes)
        {
            XmlNode externalNode = null;
            nodes.Clear();
            // The selection's HTML is read before ApplyStyle wraps it in anchors, so it can
            // rebuild a new anchor if none is produced.
            Range range = _editor.GetSelectionRange();
            string html = string.Empty;
            // Empty selections, horizontal rules and line breaks are never wrapped; a detached
            // empty anchor is created instead.
            if (range != null && range.IsPositioned &&
                !range.IsEmpty &&
                !range.IsHorizontalRuleSelected() &&
                !range.IsLineBreakSelected())
            {
                html = range.HtmlText;
                CallCommandApplyBehaviour behaviour = new CallCommandApplyBehaviour();
                range.ApplyStyle("a", null, behaviour);
                nodes.AddRange(behaviour.Nodes);
                // The first anchor created becomes the returned node; NewItem writes the same link
                // attributes onto the others.
                externalNode = nodes.Count > 0 ? nodes[0] : null;
            }
            if (externalNode == null)
            {
                XmlDocument doc = _editor.Document;
                string ns = doc.DocumentElement == null ? null : doc.DocumentElement.NamespaceURI;
                // The new anchor has no parent, so the caller inserts it; NewItem uses the missing
                // parent to detect this case.
                externalNode = doc.CreateElement("a", ns);
                if (!string.IsNullOrEmpty(html))
                    externalNode.InnerXml = html;
            }
            return externalNode;
        }

        /// <summary>
        /// Returns a string value corresponding to a specific alignment.
        /// This is protected static member to use in derived classes.
        /// </summary>
        protected static string GetStringValue(HorizontalAlignment value)
        {
            return value.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Returns a string value corresponding to a specific alignment.
        /// This is protected static member to use in derived classes.
        /// </summary>
        protected static string GetStringValue(VerticalAlignment value)
        { 
            return value.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Сheck the minimum value for a specific number.
        /// This is protected member to use in derived classes.
        /// </summary>
        protected void CheckMinValue(ref int value, int minValue)
        {
            if (value < minValue)
                value = minValue;
        }

        /// <summary>
        /// Setup the dialog to edit the current item.
        /// This is protected member to use in derived classes.
        /// </summary>
        protected bool RunItemDialog(object itemDialog, bool isEditItemMode)
        {
            // The Apply button is shown exactly when editing an existing item.
            return RunItemDialog(itemDialog, isEditItemMode, isEditItemMode);
        }

        /// <summary>
        /// Records each node that ApplyStyle creates so the caller gets every anchor in the
        /// selection.
        /// </summary>
        private class CallCommandApplyBehaviour : IApplyStyleBehaviour
        {
            List<XmlNode> _nodes;

            public List<XmlNode> Nodes
            { get { return _nodes; } }

            public void BeforeApplying()
            {
                _nodes = new List<XmlNode>();
            }

            public void StyleApplying(XmlNode node, ref ApplyStyleAction action)
            {
            }

            public void StyleApplied(XmlNode node,ApplyStyleAction action)
            {
                _nodes.Add(node);
            }

            public void OnValidate(ref bool validate)
            {
            }

            public void AfterApplying()
            {
            }
        }

        /// <summary>
        /// Setup the dialog to edit the current item.
        /// This is protected member to use in derived classes.
        /// </summary>
        protected bool RunItemDialog(object itemDialog, bool isEditItemMode, bool applyButtonVisible)
        {
            if (itemDialog == null)
                return false;
            _isEditItemMode = isEditItemMode;
            // The Apply button is never shown while creating a new item, whatever is passed in.
            _applyButtonVisible = isEditItemMode && applyButtonVisible;
            bool result = false;
            // The dialog type decides which item type is bound; a mismatched item is bound as
            // null.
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
            // Unbinding runs whatever the dialog type, and also when none matched and the result
            // is false.
            Common.UnbindControl(itemDialog as Control, this);
            return result;
        }

        /// <summary>
        /// When overriden in derived class compares the item's properties with the supplied item.
        /// </summary>
        /// <param name="item">The item to compare with.</param>
        /// <returns> Returns true if the items are equal and false otherwise.</returns>
        protected virtual bool StateEqual(XHTMLItemBase item)
        {
            return Style == item.Style;
        }

        /// <summary>
        /// When overriden in derived class parses the node, that is used when the item is created, e.g. by Edit Item dialogs.
        /// </summary>
        protected virtual void ParseSourceNode()
        {
            // Style is read only from a node with attributes; otherwise the previous value is
            // kept.
            if(_sourceNode != null && _sourceNode.Attributes != null)
                _style = XmlNodeHelper.ReadStringAttribute(_sourceNode.Attributes, "style", "");
        }

        /// <summary>
        /// When overriden in derived class gets XML by self properties.
        /// </summary>
        protected virtual void BuildXml()
        {
            if (_sourceNode != null)
            {
                XmlNodeHelper.SetAttribute(_sourceNode, "style", _style);
            }
        }
        #endregion
    }
}
