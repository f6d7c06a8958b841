/*
 * Keeps the editor's XmlDocument and controls every path into and out of it. Markup is loaded and
 * repaired through the editor's XMLValidator, and it is written to a string, file or stream
 * through XhtmlWriter. The node returned by XhtmlDomHelpers.GetHead is snapshotted into a history
 * table under transaction names, so it can be restored, renamed or purged. DOM events pass through
 * two handlers that normalize text, validate inserted elements, veto forbidden edits by throwing,
 * and forward events to subscribers, while a shared _updating flag set by BeginSuppress and
 * cleared by EndSuppress silences both handlers during the manager's own edits. A second class
 * shows a progress dialog that starts an asynchronous WebClient download when the dialog loads and
 * reports the outcome through the dialog result.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    #region XML Document Manager

    internal class DocumentManager
    {
        /// <summary>
        /// Subscribers added through AddChangedHandler; document_NodeChanged invokes them for each
        /// change that arrives while suppression is off.
        /// </summary>
        XmlNodeChangedEventHandler _documentChanged;
        /// <summary>
        /// Subscribers added through AddChangingHandler; document_NodeChanging calls them only for
        /// element nodes whose changed ancestor has a name in ComObjectHelper.BlockElementNames.
        /// </summary>
        XmlNodeChangedEventHandler _documentChanging;

        NormeRel _c1edit;
        XmlDocument _document;
        /// <summary>
        /// Maps snapshot names built by CreateSnapshot to cloned nodes, or to null when GetHead
        /// found nothing at snapshot time; the Hashtable indexer also yields null for absent keys,
        /// and RestoreSnapshot treats that the same as a stored null.
        /// </summary>
        System.Collections.Hashtable _history;
        /// <summary>
        /// Last clone taken by CreateSnapshot; when the node's OuterXml still equals
        /// _lastnodestring the same clone object is stored under the new key too, so several
        /// history entries can share one node.
        /// </summary>
        XmlNode _lastnode;
        /// <summary>
        /// Sequence number embedded in snapshot names; only incremental snapshots advance it.
        /// </summary>
        int _sequence;
        string _lastnodestring = null;
        /// <summary>
        /// A single flag, not a counter: EndSuppress clears it however many BeginSuppress calls
        /// came before, which is why the snapshot methods remember its prior value.
        /// </summary>
        bool _updating = false;

        internal void AddChangedHandler(XmlNodeChangedEventHandler handler)
        {
            _documentChanged += handler;
        }

        internal void RemoveChangedHandler(XmlNodeChangedEventHandler handler)
        {
            _documentChanged -= handler;
        }

        internal void AddChangingHandler(XmlNodeChangedEventHandler handler)
        {
            _documentChanging += handler;
        }

        internal void RemoveChangingHandler(XmlNodeChangedEventHandler handler)
        {
            _documentChanging -= handler;
        }

        public DocumentManager(NormeRel c1edit)
        {
            _c1edit = c1edit;
            _history = new System.Collections.Hashtable();
            _lastnode = null;
            _lastnodestring = null;
            _sequence = 0;
            _document = new XmlDocument();
            // Keeping whitespace makes serialized text match what was loaded; a null resolver
            // stops the document from fetching external resources such as DTDs.
            _document.PreserveWhitespace = true;
            _document.XmlResolver = null;

            // register event handlers
            _document.NodeChanging += new XmlNodeChangedEventHandler(document_NodeChanging);
            _document.NodeInserting += new XmlNodeChangedEventHandler(document_NodeChanging);
            _document.NodeRemoving += new XmlNodeChangedEventHandler(document_NodeChanging);
            _document.NodeChanged += new XmlNodeChangedEventHandler(document_NodeChanged);
            _document.NodeInserted += new XmlNodeChangedEventHandler(document_NodeChanged);
            // Removals reach both handlers through NodeRemoving; handlers run in registration
            // order, so document_NodeChanging can throw and stop a removal before
            // document_NodeChanged forwards it.
            _document.NodeRemoving += new XmlNodeChangedEventHandler(document_NodeChanged);
        }

        public bool ValidateMarkup(string xml, bool fragment)
        {
            return ValidateDocument(xml, true, fragment);
        }

        internal bool ValidateDocument(
            string xml, 
            bool parse,  
            bool fragment)
        {
            // Suppression keeps the load and the repairs below from reaching the change handlers,
            // which would otherwise validate, normalize or veto each node as it is built.
            BeginSuppress();
            bool success = _c1edit.XMLValidator.Load(_document, xml, parse, true, WriteMode.V1);
            if (success)
            {
                // Repairs run only when Load reports success, first on the root element and then
                // on the whole document.
                _c1edit.XMLValidator.FixInvalidTokensAndRedundant((XmlNode)_document.DocumentElement);
                _c1edit.XMLValidator.FixInvalidTokensAndRedundant(_document);
            }
            EndSuppress();
            return success;
        }

        public string GetMarkup(
            bool fixInvalidMarkup, 
            bool includeParentCloseTag)
        {
            // Both options work on a deep clone, so the repairs never alter the live document, and
            // because the clone is a separate XmlDocument without the handlers, they raise no
            // change events.
            if (fixInvalidMarkup || includeParentCloseTag)
            {
                XmlNode cloned = _document.CloneNode(true);

                if (fixInvalidMarkup)
                {
                    _c1edit.XMLValidator.FixInvalidTokensAndRedundant(cloned);
                }

                if (includeParentCloseTag)
                {
                    _c1edit.XMLValidator.CheckCaseOfTagNamesAndAttributes(cloned);
                }

                return _SaveToString(cloned);
            }
            else
            {
                return _SaveToString(_document);
            }
        }

        //
        // Save to a file or stream.
        // This method is synchronous. When an exception occurs inside, it will be rethrown.
        // Parameter is System.String or System.IO.Stream.
        //
        public bool SaveTo<T>(T target, bool switchToTextDesign)
        {
            Encoding encoding;
            // The clone is repaired and cleaned for output only; the editor's document and its
            // handlers are untouched.
            XmlDocument clonedDocument = _document.CloneNode(true) as XmlDocument;// XmlDocument is never null

            // FixEncodingAttribute chooses the Encoding the writer will use, depending on
            // switchToTextDesign.
            _c1edit.XMLValidator.FixEncodingAttribute(clonedDocument, switchToTextDesign, out encoding);
            _c1edit.XMLValidator.FixInvalidTokensAndRedundant((XmlNode)clonedDocument);
            
            ComObjectHelper.CleanupNode(clonedDocument);

            XhtmlWriter writer;
            // The type argument is inspected at run time: a string is passed to the writer as a
            // path, and anything else is cast to Stream.
            if (target is String)
            {
                writer = new XhtmlWriter(target as string, encoding);
            }
            else
            {
                writer = new XhtmlWriter((target as Stream), encoding);
            }
            writer.SetXhtmlDoctype(true);
            // XHTML 1.1 output is chosen only when the editor's XhtmlType equals ReadMode.V0.
            writer.SetUseXhtml11(_c1edit.XhtmlType == ReadMode.V0);
            writer.SetSuppressDeclaration(false);
            writer.SetStripXmlns(true);

            // The method returns true whenever it returns normally; a failure in Save or Flush
            // propagates after the finally block has closed the writer.
            bool ret = false;
            try
            {
                clonedDocument.Save(writer);
                writer.Flush();
                ret = true;
            }
            finally
            {
                writer.Close();
            }

            return ret;
        }

        public XmlDocument Document
        {
            get
            {
                return _document;
            }
        }

        public void BeginSuppress()
        {
            _updating = true;
        }

        public void EndSuppress()
        {
            _updating = false;
        }

        internal string CreateSnapshot(
            string markerType, 
            bool incremental, 
            bool uniqueKey)
        {
            // Records the previous suppression state so that a call made inside an outer
            // BeginSuppress does not end that outer suppression on exit.
            bool wasUpdating = _updating;
            try
            {
                if (!wasUpdating)
                {
                    BeginSuppress();
                }
                XmlNode node = XhtmlDomHelpers.GetHead(_document);
                XmlNode clone = null;
                if (node != null)
                {
                    // if the last node is not changed, we will use the last object
                    string nodestring = node.OuterXml;
                    // Comparing serialized markup lets repeated snapshots of an unchanged node
                    // reuse one clone instead of cloning again.
                    if ((_lastnodestring != null) && (nodestring == _lastnodestring))
                    {
                        // node not changed, we can just use the last one
                        clone = _lastnode;
                    }
                    else
                    {
                        clone = node.CloneNode(true);
                        _lastnode = clone;
                        _lastnodestring = nodestring;
                    }
                }

                // The name is TransactionPrefix, the sequence, a dash, markerType and optionally
                // RedoSuffix; with _sequence at 4 and incremental true, the sequence becomes 5 and
                // the name is the prefix followed by "5-" and markerType, while a non-incremental
                // call with the same markerType builds the same key and overwrites the earlier
                // entry.
                string name = XhtmlConstants.MarkupNames.TransactionPrefix;
		        if (incremental)
		        {
			        _sequence++;
		        }
                name += _sequence;
                name += "-";
                name += markerType;
		        if (uniqueKey)
		        {
			        name += XhtmlConstants.MarkupNames.RedoSuffix;
		        }

                // A null clone is stored as well, recording that there was no node at this point.
                _history[name] = clone;

                return name;
            }
            finally
            {
                if (!wasUpdating)
                {
                    EndSuppress();
                }
            }
        }

        internal void RestoreSnapshot(string name)
        {
            // An unknown name also gives null here, so restoring it removes the current node just
            // as a stored null would.
            XmlNode olddoc = _history[name] as XmlNode;

            bool wasUpdating = _updating;
            try
            {
                if (!wasUpdating)
                {
                    BeginSuppress();
                }
                // There are four cases: insert at the start of the root element when only the
                // snapshot exists, remove when only the current node exists, replace when both
                // exist, and do nothing when neither exists.
                XmlNode node = XhtmlDomHelpers.GetHead(_document);
                if ((node == null) && (olddoc != null))
                {
                    // we have nothing now
                    _document.DocumentElement.PrependChild(olddoc.CloneNode(true));
                }
                else if ((node != null) && (olddoc == null))
                {
                    // we want to clear this node
		            XhtmlDomHelpers.RemoveNodeAndNormalize(node);
                }
                else if ((node != null) && (olddoc != null))
                {
                    // The stored node is cloned on every restore because history entries may share
                    // one object and must stay out of the live document.
                    XhtmlDomHelpers.ReplaceNode(node, olddoc.CloneNode(true), false);
                }
            }
            finally
            {
                if (!wasUpdating)
                {
                    EndSuppress();
                }
            }
        }

        // oldkey will be renamed as newkey
        internal void RenameSnapshot(string oldkey, string newkey)
        {
            // Unknown old keys are ignored; an existing entry under newkey is overwritten.
            if (!_history.ContainsKey(oldkey))
            {
                return;
            }
            object value = _history[oldkey];
            _history[newkey] = value;
            _history.Remove(oldkey);
        }

        // clean up unneeded entries in the history
        internal void PurgeSnapshots()
        {
            List<string> removingKeys = new List<string>();

            // Keys still referenced by the editor's HistoryDesign, including its aborting
            // sequences, are the ones kept.
            List<string> keys = new List<string>(_c1edit.HistoryDesign.GetKeys(false));
            keys.AddRange(_c1edit.HistoryDesign.AbortingSequences(false));
            // With no live keys the method returns without removing anything, so the whole history
            // is kept rather than cleared.
            if (keys.Count == 0)
            {
                return;
            }
            // Sorting is required for BinarySearch below; both use the default string comparer, so
            // lookups agree with the order.
            keys.Sort();

            // Redo-suffixed keys are never judged on their own; they are dropped together with
            // their base key in the second loop.
            foreach (string key in _history.Keys)
            {
                if (!key.EndsWith(XhtmlConstants.MarkupNames.RedoSuffix)) // a key generated from uniquekey = true
                {
                    if (keys.BinarySearch(key) < 0)
                    {
                        removingKeys.Add(key);
                    }
                }
            }
            foreach (string key in removingKeys) // calling _history.Remove() in above foreach block causes InvalidOperationException
            {
                _history.Remove(key);
                _history.Remove(key + XhtmlConstants.MarkupNames.RedoSuffix);
            }
        }

        // This handler is triggered before the node is changed (inserted, removed...)
        void document_NodeChanging(object sender, XmlNodeChangedEventArgs e)
        {
            // ignore any changes if we are in the middle of updating the DOM
            if (_updating)
                return;


		    // Throwing from a NodeChanging, NodeInserting or NodeRemoving handler makes
		    // XmlDocument abandon the operation, so the exceptions below act as vetoes.
		    XmlElement ancestor = XhtmlDomHelpers.GetChangedElement(e);

		    XmlAttribute attr;
            if (e.Node.NodeType == XmlNodeType.Element)
            {
                string name = e.Node.Name;
                // Any insert, removal or change of an element named html, head or body is refused,
                // wherever it sits.
                if ((name == "html") || (name == "head") || (name == "body"))
                {
					throw new InvalidOperationException
						(string.Format(StringResources.MSG10, name));
				}
                if ((ancestor != null) && ComObjectHelper.BlockElementNames.Contains(ancestor.Name) && (_documentChanging != null))
                {
                    _documentChanging(this, e);
                }
                // Only insertions are validated; the flag stops the validator's own edits from
                // re-entering these handlers, and it is reset to false unconditionally because the
                // early return guarantees it was false on entry.
                if (e.Action == XmlNodeChangedAction.Insert)
                {
                    try
                    {
                        _updating = true;
                        _c1edit.XMLValidator.ValidateElement(e.Node as XmlElement, null);
                    }
                    finally
                    {
                        _updating = false;
                    }
                }
			}
            else if (e.Node.NodeType == XmlNodeType.Text)
            {
                // Inserted or changed text goes through WhitespaceNormalizer, and the value is
                // written back only when the normalizer reports a change, under suppression so
                // this handler is not re-entered.
                if ((e.Action == XmlNodeChangedAction.Change) ||
                    (e.Action == XmlNodeChangedAction.Insert))
                {
                    try
                    {
                        _updating = true;
                        bool changed = false;
                        string value = Presentation.Win.Xhtml.Sgml.WhitespaceNormalizer.Normalize(e.Node.Value, out changed);
                        if (changed)
                        {
                            e.Node.Value = value;
                        }
                    }
                    finally
                    {
                        _updating = false;
                    }
                }
            }
                   
            // A change to the IdAttribute is refused when IsUnderRootElement is true for the
            // changed element; attribute changes without an element ancestor are let through.
            attr = XhtmlDomHelpers.GetChangedAttribute(e);
            if ((attr != null) && (ancestor != null))
            {
                if (XhtmlDomHelpers.IsUnderRootElement(ancestor))
                {
                    string attrname = attr.Name;
                    if (attrname == XhtmlConstants.MarkupNames.IdAttribute)
                    {
                        throw new InvalidOperationException(String.Format(StringResources.MSG6, attrname));
                    }
                }
            }

        }

        // This handler is triggered when the node is changed (inserted, removed, ...) (after changes are made)
        void document_NodeChanged(object sender, XmlNodeChangedEventArgs e)
        {
            // ignore any changes if we are in the middle of updating the DOM
            if (_updating)
                return;

            // Forwards the event unchanged, with the manager as sender.
            if (_documentChanged != null)
            {
                _documentChanged(this, e);
            }
        }

        // This is a helper method that can dump the contents of an XML document
        // including all its descendants to a string 

        static string _SaveToString(XmlNode node)
        {
            // Unlike SaveTo, this writer sets no doctype or XHTML version but clears empty
            // namespaces, and output goes to an in-memory string.
            StringWriter s = new StringWriter();
            XhtmlWriter writer = new XhtmlWriter(s);
            writer.SetSuppressDeclaration(false);
            writer.SetStripXmlns(true);
            writer.SetClearEmptyNamespace(true);
            node.WriteTo(writer);
            return s.ToString();
        }

        // build a XML on the parameter of the current object
        public void SetDocument(XmlDocument doc)
        {
            // unregister event handlers
            _document.NodeChanging -= new XmlNodeChangedEventHandler(document_NodeChanging);
            // Removing with new delegate instances works because delegates compare equal when they
            // share target and method.
            _document.NodeInserting -= new XmlNodeChangedEventHandler(document_NodeChanging);
            _document.NodeRemoving -= new XmlNodeChangedEventHandler(document_NodeChanging);
            _document.NodeChanged -= new XmlNodeChangedEventHandler(document_NodeChanged);
            _document.NodeInserted -= new XmlNodeChangedEventHandler(document_NodeChanged);
            _document.NodeRemoving -= new XmlNodeChangedEventHandler(document_NodeChanged);

            // re-assign to the original doc
            _document = doc;

            // re-register event handlers
            _document.NodeChanging += new XmlNodeChangedEventHandler(document_NodeChanging);
            _document.NodeInserting += new XmlNodeChangedEventHandler(document_NodeChanging);
            _document.NodeRemoving += new XmlNodeChangedEventHandler(document_NodeChanging);
            _document.NodeChanged += new XmlNodeChangedEventHandler(document_NodeChanged);
            _document.NodeInserted += new XmlNodeChangedEventHandler(document_NodeChanged);
            _document.NodeRemoving += new XmlNodeChangedEventHandler(document_NodeChanged);

            // validation
            BeginSuppress();
            // The repairs on the new document run suppressed, so they raise no forwarded events;
            // the snapshot history and cached node are left as they were.
            _c1edit.XMLValidator.FixInvalidTokensAndRedundant(_document);
            EndSuppress();
        }
    }

    #endregion
}

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Downloads one file from _url to _path while a modal ProgressForm shows progress; construct
    /// it, call ShowDialogAndWait, then Dispose.
    /// </summary>
    class FileDownloader : IDisposable
    {
        System.Net.WebClient _webclient;
        string _url;
        string _path;
        ProgressForm _form;

        public FileDownloader(string url, string path)
        {
            _url = url;
            _path = path;
            _webclient = new System.Net.WebClient();
            _webclient.DownloadFileCompleted += Webclient_DownloadFileCompleted;
            _webclient.DownloadProgressChanged += Webclient_DownloadProgressChanged;
            _form = new ProgressForm();
            _form.Text = StringResources.MSG22;
            _form.Load += Form_Load;
            _form.ButtonClick += Form_ButtonClick;
            // The button starts as a Cancel button; the completion handler later changes its
            // DialogResult, and Form_ButtonClick cancels only while it is still Cancel.
            _form.Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _form.Button.Text = StringResources.S40;
            _form.SetMessage(StringResources.MSG20);
        }

        public bool ShowDialogAndWait()
        {
            // Blocks until the dialog closes; the download starts from the form's Load event, so
            // it runs only while the dialog is shown.
            DialogResult ret = _form.ShowDialog();
            // True only when the dialog closes with OK, which the button carries only after a
            // download finished without error.
            return (ret == System.Windows.Forms.DialogResult.OK);
        }

        public void Dispose()
        {
            _webclient.Dispose();
        }

        void Form_Load(object sender, EventArgs e)
        {
            // The Uri constructor throws for a URL string it cannot parse.
            _webclient.DownloadFileAsync(new Uri(_url), _path);
        }

        void Form_ButtonClick(object sender, EventArgs e)
        {
            Button b = sender as Button;
            if (b == null) return;
            if (b.DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                // CancelAsync stops the transfer, and WebClient still raises DownloadFileCompleted
                // afterwards.
                _webclient.CancelAsync();
            }
        }

        void Webclient_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            // The thread for the Downloading event is not the thread of the Form.
            // We need to use InvokeRequired property of the Form to invoke
            if (_form.InvokeRequired)
            {
                // Re-invokes this same handler on the form's thread with the original arguments,
                // then returns so the update below runs once.
                _form.Invoke(new System.Net.DownloadProgressChangedEventHandler(Webclient_DownloadProgressChanged), sender, e);
                return;
            }
            _form.SetProgress(e.ProgressPercentage);
            _form.SetMessage(StringResources.MSG20);
        }

        void Webclient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // On error the button's DialogResult becomes No, so the dialog cannot report success
            // and a click no longer cancels; the error message is shown through MSG21.
            if (e.Error != null)
            {
                _form.Button.DialogResult = System.Windows.Forms.DialogResult.No;
                _form.SetMessage(string.Format(StringResources.MSG21, e.Error.Message));
            }
            else
            {
                _form.Button.Text = StringResources.S41;
                _form.SetMessage(StringResources.MSG23);
                _form.Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
    }

}
